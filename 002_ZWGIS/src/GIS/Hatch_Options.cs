using System.Drawing;

namespace GIS
{
    /// <summary>
    /// The fill of imported polygons; Transparency is a percentage from 0 (opaque) to 100.
    /// </summary>
    public class Hatch_Options
    {
        public string Pattern { get; set; } = "SOLID";
        public double Scale { get; set; } = 1.0;
        public int Transparency { get; set; } = 50;
        public Color color { get; set; } = Color.Gray;
    }
}
