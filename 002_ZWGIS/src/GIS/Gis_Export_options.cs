using DotSpatial.Projections;

namespace GIS
{
    /// <summary>
    /// What the export wizard hands on: the format, the file and the coordinate systems.
    /// </summary>
    public class Gis_Export_options
    {
        public enum Formats { SHP, GML }

        public Formats Format { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// The coordinate system of the drawing; without it no .prj is written and nothing is
        /// reprojected.
        /// </summary>
        public ProjectionInfo CurentProjection { get; set; }

        public ProjectionInfo TargetProjection { get; set; }
    }
}
