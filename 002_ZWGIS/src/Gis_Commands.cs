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

        /// <summary>
        /// The servers come from WMS_Servers.txt beside the add-in and the maps go to its WMS_Maps
        /// folder; the drawing's CRS, when it has one, fixes the maps' CRS.
        /// </summary>
        [CommandMethod("WmsImport")]
        public static void WmsImport()
        {
            string dir = System.IO.Path.GetDirectoryName(typeof(Gis_Commands).Assembly.Location);
            var form = new WMS.ZWWMS_Import_Form(new ZWGis_Text(), new GIS.GisServers(System.IO.Path.Combine(dir, "WMS_Servers.txt")),
                System.IO.Path.Combine(dir, "WMS_Maps"), new GIS.Projections(), ActiveCRS.CRS);
            ZwSoft.ZwCAD.ApplicationServices.Application.ShowModalDialog(form);
        }

        // WFS import

    }
}
