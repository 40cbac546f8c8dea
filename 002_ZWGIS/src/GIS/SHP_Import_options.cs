using DotSpatial.Projections;

namespace GIS
{
    /// <summary>
    /// What the shapefile import dialog hands on: the file, the coordinate systems, the layers, the
    /// labels and the polygon fill.
    /// </summary>
    public class SHP_Import_options
    {
        public string SelectedPath { get; set; }

        /// <summary>
        /// Replaces the coordinate system read from the file's .prj; null keeps the file's own.
        /// </summary>
        public ProjectionInfo SourceProjection { get; set; }

        /// <summary>
        /// The coordinate system the shapes are reprojected to; null draws them as read.
        /// </summary>
        public ProjectionInfo Projection { get; set; }

        public bool DrawLabels { get; set; }
        public bool FillByHatches { get; set; }
        public SHP_Import_LayerOptions LayerOptions { get; set; }
        public Label_options Labeling { get; set; }
        public Hatch_Options Hatching { get; set; }
    }

    /// <summary>
    /// Either every shape on one layer, or one layer per value of a field.
    /// </summary>
    public class SHP_Import_LayerOptions
    {
        public enum LayeringMode { ZwLayer, FieldValue }

        public LayeringMode Mode { get; set; }
        public string Layer { get; set; }
        public string Field { get; set; }

        /// <summary>
        /// Layers created by the import get a random colour.
        /// </summary>
        public bool RandomColors { get; set; }
    }
}
