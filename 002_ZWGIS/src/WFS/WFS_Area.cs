using System.Globalization;
using System.Linq;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;

namespace WFS
{
    /// <summary>
    /// The rectangle between two corner points, in a coordinate system, as WFS asks for it.
    /// </summary>
    public class WFS_Area
    {
        Envelope _box;

        public WFS_Area(Point p1, Point p2, ProjectionInfo crs)
        {
            _box = new Envelope(p1.Coordinate, p2.Coordinate);
            CRS = crs;
        }

        public ProjectionInfo CRS { get; }

        public string SrsName => "urn:ogc:def:crs:EPSG::" + CRS.AuthorityCode;

        /// <summary>
        /// The BBOX value in the server's axis order: Y (northing) first when inverted.
        /// </summary>
        public string BBox(bool inverted)
        {
            double[] corners = inverted
                ? new[] { _box.MinY, _box.MinX, _box.MaxY, _box.MaxX }
                : new[] { _box.MinX, _box.MinY, _box.MaxX, _box.MaxY };
            return string.Join(",", corners.Select(c => c.ToString(CultureInfo.InvariantCulture))) + "," + SrsName;
        }
    }
}
