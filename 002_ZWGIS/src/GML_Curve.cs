/*
 * Draws each GML curve found in a feature as lightweight polylines. Draw finds every gml:Curve
 * node and reads the text of each grandchild as numbers paired into coordinates. It adds one
 * polyline per grandchild through the base drawer's Add, swapping the axes when the drawer is
 * inverted.
 */
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    class GML_Curve : GML_Drawer
    {
        internal GML_Curve(XmlNode node, bool inverted, ZwSoft.ZwCAD.DatabaseServices.Transaction tr) : base(node, inverted, tr)
        { }

        internal static string xPath
        {
            // The leading .// matches gml:Curve at any depth under the context node; the gml
            // prefix is resolved through the drawer's namespace manager.
            get { return string.Concat(".//", "gml:", "Curve"); }
        }

        protected override string XPath()
        {
            return xPath;
        }


        /// <summary>
        /// Each child of the curve and each child of that child are walked; every grandchild's text
        /// becomes its own polyline, so a curve with two grandchildren draws two separate entities.
        /// </summary>
        protected override void Draw(XmlNode gmlCurve)
        {
            foreach (var item in gmlCurve.ChildNodes)
            {
                XmlNode curve = (item as XmlNode);
                foreach (XmlNode itemLine in curve.ChildNodes)
                {
                    LineString b = new LineString(
                        this.ReadCoordinates(itemLine.InnerText).ToArray()
                        );
                    this.Draw(b);
                };
            }
        }

        protected System.Collections.Generic.List<NetTopologySuite.Geometries.Coordinate> ReadCoordinates(string coords_str)
        {
            // Values are split at any run of white space, line breaks included.
            var coords = coords_str.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).GetEnumerator();

            System.Collections.Generic.List<NetTopologySuite.Geometries.Coordinate> coordinates = new System.Collections.Generic.List<NetTopologySuite.Geometries.Coordinate>();
            System.Globalization.NumberFormatInfo provider = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
            // Tokens are consumed two at a time, e.g. "10 20 30 40" gives (10,20) and (30,40). A
            // token that fails to parse, or a lone trailing token with no partner, throws inside
            // the try, and that pair is dropped. When the first token of a pair fails, the next
            // token starts a new pair.
            while (coords.MoveNext())
            {
                try
                {
                    // The first number of each pair becomes X and the second becomes Y, as the
                    // point and polygon drawers read them.
                    var X = double.Parse(coords.Current.ToString(), provider);
                    coords.MoveNext();
                    NetTopologySuite.Geometries.Coordinate coordinate =
                        new NetTopologySuite.Geometries.Coordinate(
                            X
                            , double.Parse(coords.Current.ToString(), provider)
                        );
                    coordinates.Add(coordinate);
                }
                catch (Exception)
                {
                }

            }
            return coordinates;
        }

        private void Draw(LineString line)
        {
            // Vertices get zero bulge and width, so the result is straight segments; with
            // inversion on, coordinate (10,20) becomes vertex (20,10).
            Polyline polyline = new Polyline();
            Array.ForEach(
                line.Coordinates,
                n =>
                {
                    // When _drawInverted is set, the axes are swapped when the vertex is placed.
                    var n0 = _drawInverted ? n.Y : n.X;
                    var n1 = _drawInverted ? n.X : n.Y;
                    polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(n0, n1), 0, 0, 0);
                });
            // _entity is replaced on each call, so after several lines it holds only the last
            // polyline, which DataLocation prefers when no group exists.
            this._entity = polyline;
            this.Add();
        }

    }
}
