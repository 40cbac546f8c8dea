/*
 * Draws a GML polygon as closed zwcad polylines. The node is converted with the base class
 * Geometry call. The exterior ring, and then each interior ring, is rebuilt as a standalone
 * polygon and drawn as its own polyline, so holes are not linked to the outline.
 */
using NetTopologySuite.Geometries;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    /// <summary>
    /// polygon gml features drawer
    /// </summary>
    class GML_Polygon : GML_Drawer
    {

        internal GML_Polygon(XmlNode node, bool inverted, Transaction tr) :
            base(node, inverted, tr)
        {

        }

        internal static string xPath
        {
            get
            {
                return @"descendant::gml:Polygon";
            }
        }

        protected override string XPath()
        {
            return xPath;
        }
        /// <summary>
        /// Draws features in the zwcad entity, polygons
        /// </summary>
        /// <param name="gmlPolygon">gml xml node with features</param>
        protected override void Draw(XmlNode gmlPolygon)
        {
            Polygon geompolygon = Geometry(gmlPolygon) as Polygon;
            try
            {
                // Building a new polygon from only the exterior ring's coordinates drops the
                // interior rings, so this call draws just the outline.
                Polygon poly = new Polygon(new LinearRing(geompolygon.ExteriorRing.Coordinates.ToList().ToArray()));
                Draw(poly);
                foreach (LineString lr in geompolygon.InteriorRings)
                {
                    Polygon inter = new Polygon(new LinearRing(lr.Coordinates.ToList().ToArray()));
                    Draw(inter);
                }
            }
            catch (Exception ex)
            {
                // A failure is printed, and the remaining rings of this polygon are skipped.
                ZWPrinter.Print(ex.Message);
            }
        }
        /// <summary>
        /// Draws features in the zwcad entity, polygons
        /// </summary>
        /// <param name="geompolygon"> GeoAPI polygon </param>
        private void Draw(Polygon geompolygon)
        {
            Polyline polyline = new Polyline();
            Array.ForEach(geompolygon.Coordinates, n =>
            {
                double x = _drawInverted ? n.Y : n.X;
                double y = _drawInverted ? n.X : n.Y;
                // Vertices are appended in ring order with zero bulge and zero widths, so every
                // segment is straight; inversion swaps X and Y in the same way as for points.
                polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(x, y), 0, 0, 0);
            });
            polyline.Closed = true;
            _entity = polyline;
            Add();
        }
    }
}
