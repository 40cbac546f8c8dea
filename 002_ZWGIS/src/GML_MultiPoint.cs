/*
 * Draws a multi-point feature as separate points: every gml:Point found under the feature node is
 * drawn by its own GML_Point, built on that point's parent node with the same inversion flag and
 * transaction.
 */
using System;
using System.Xml;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    class GML_MultiPoint : GML_Point
    {
        internal GML_MultiPoint(XmlNode node, bool inverted, Transaction tr) 
            :base(node, inverted, tr)
        {
            
        }

        internal static string xItemsPath
        {
            get
            {
                return GML_Point.xPath;
            }
        }

        protected override void Draw(XmlNode data)
        {
            try
            {
                var gPoints = node.SelectNodes(xItemsPath, NameSpaceManager);
                if (gPoints.Count == 0)
                {
                    return;
                }
                foreach (var e in gPoints)
                {
                    GML_Point gPoint = new GML_Point(((XmlNode)e).ParentNode, _drawInverted,_tr);
                    gPoint.Draw();
                    // Adding each child's ids here lets callers see all points of the feature
                    // through this drawer's Drawn.
                    Drawn.Add(gPoint.Drawn);
                }
            }
            catch (Exception ex)
            {
                ZWPrinter.Print(ex.Message);
            }
        }

    }
}
