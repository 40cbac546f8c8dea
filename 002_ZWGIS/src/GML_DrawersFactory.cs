/*
 * Picks drawers for one feature node by testing which geometry XPaths match under its first child,
 * and wraps them all in a GML_MultiDrawer.
 */
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    class GML_DrawersFactory
    {
        ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;

        public GML_DrawersFactory(
            System.Xml.XmlNamespaceManager nsman,
            ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            nsMgr = nsman;

            _tr = tr;
        }

        public GML_Drawer Create(XmlNode item, bool inverted)
        {
            // A node without children yields null instead of an empty multi drawer.
            if (!item.HasChildNodes)
                return null;

            GML.GML_MultiDrawer md = new GML.GML_MultiDrawer(item, inverted, _tr);
            var child_0 = item.FirstChild;
            // The tests are independent, so a feature holding both a point and a curve gets both
            // drawers, added in the order multi surface, polygon, point, curve; a node matching
            // none still gets an empty multi drawer.
            if (child_0.SelectNodes(GML.GML_MultiSurface.xPath, nsMgr).Count > 0)
            {
                md.Add(new GML.GML_MultiSurface(item, inverted, _tr));
            }
            if (child_0.SelectNodes(GML_Polygon.xPath, nsMgr).Count > 0)
            {
                md.Add(new GML_Polygon(item, inverted, _tr));
            }
            if (child_0.SelectNodes(GML_Point.xPath, nsMgr).Count > 0)
            {
                md.Add(new GML_Point(item, inverted, _tr));
            }
            if (child_0.SelectNodes(GML_Curve.xPath, nsMgr).Count > 0)
            {
                md.Add(new GML_Curve(item, inverted, _tr));
            }
            return md;
        }

        public System.Xml.XmlNamespaceManager nsMgr { get; private set; }
    }
}
