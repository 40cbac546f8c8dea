/*
 * Draws a multi-curve feature by turning each match under the feature node into its own curve
 * drawer. The parent node of every match becomes a GML_Curve that shares this drawer's inversion
 * flag and transaction. All the curves are collected and then drawn through the base class.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using ZWGIS.GML;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// multi curve features drawer
    /// </summary>
    class GML_MultiCurve : GML_MultiDrawer
    {
        internal GML_MultiCurve(XmlNode node, bool inverted, Transaction tr) :
            base(node, inverted, tr)  
        {
            
        }

        internal static string xPath
        {
            get
            {
                return @"descendant::gml:MultiCurve";
            }
        }

        protected override string XPath()
        {
            return xPath;
        }
        /// <summary>
        /// Draws features in the zwcad entity, curves
        /// </summary>
        /// <param name="data">gml xml node with features</param>
        protected override void Draw(XmlNode data)
        {
            try
            {
                // The data argument is not used: the search runs from the feature node with the
                // base class XPath, and a feature with no matches draws nothing.
                var curves = node.SelectNodes(base.XPath(), NameSpaceManager);
                if (curves.Count == 0)
                {
                    return;
                }
                foreach (var e in curves)
                {
                    GML_Curve curve = new GML_Curve(((XmlNode)e).ParentNode,_drawInverted,_tr);
                    _drawers.Add(curve);
                }
                base.Draw();
            }
            catch (Exception ex)
            {
                ZWPrinter.Print(ex.Message);
            }
            return;
        }
    }
}
