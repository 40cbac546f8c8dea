using DotSpatial.Projections;
using NetTopologySuite.Geometries;

namespace GIS.CRC
{
    /// <summary>
    /// Reprojects single points between two coordinate systems; Z is kept as it is.
    /// </summary>
    public class PointConverter
    {
        public static Point Convert(Point px, ProjectionInfo source, ProjectionInfo target)
        {
            double[] xy = { px.X, px.Y };
            double[] z = { double.IsNaN(px.Z) ? 0 : px.Z };
            Reproject.ReprojectPoints(xy, z, source, target, 0, 1);
            return new Point(xy[0], xy[1], z[0]);
        }
    }

    /// <summary>
    /// The coordinate system of web map tiles: WGS 84 / Pseudo-Mercator.
    /// </summary>
    public class DefaultProjection
    {
        public static ProjectionInfo Projection => ProjectionInfo.FromEpsgCode(3857);
    }

    /// <summary>
    /// Moves drawing objects from Source to Target coordinates.
    /// </summary>
    public interface ICRCConverter
    {
        ProjectionInfo Source { get; set; }
        ProjectionInfo Target { get; set; }
        void Convert();
    }
}
