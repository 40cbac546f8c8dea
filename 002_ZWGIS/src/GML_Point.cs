/*
 * Turns a gml:Point node into a single zwcad DBPoint at zero elevation, converting the node with
 * the base class Geometry call and adding the entity with Add.
 */
using NetTopologySuite.Geometries;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    /// <summary>
    /// point gml features drawer
    /// </summary>
    class GML_Point : GML_Drawer
    {
        public GML_Point(XmlNode node, bool inverted, Transaction tr):
            base(node, inverted,tr)
        {
            
        }

        internal static string xPath
        {
            get
            {
                return @"descendant::gml:Point";
            }
        }

        protected override string XPath()
        {
            return xPath;
        }
        /// <summary>
        /// Draws features in the zwcad entity, points
        /// </summary>
        /// <param name="gmlPoint">gml xml node with features</param>
        protected override void Draw(XmlNode gmlPoint)
        {
            Point point = Geometry(gmlPoint) as Point;
            Draw(point);
        }

        private void Draw(Point pt)
        {
            // With inversion on, X and Y are swapped: a point at X 10, Y 20 is placed at (20, 10,
            // 0); without inversion it goes to (10, 20, 0).
            double x = _drawInverted ? pt.Y : pt.X;
            double y = _drawInverted ? pt.X : pt.Y;
            _entity = new DBPoint(new Point3d(x, y, 0));
            Add();
        }
    }
}
