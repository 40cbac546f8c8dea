using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// The commands that open ZWGIS's screens and hand their results on.
    /// </summary>
    public class Gis_Commands
    {
        // Shapefile import and export

        // GML import

        // Attribute jobs and the palette

        // WMS import

        // WFS import

    }
}
