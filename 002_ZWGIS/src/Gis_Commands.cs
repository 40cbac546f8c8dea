using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.GML.Tests;

namespace ZWGIS
{
    /// <summary>
    /// The commands that open ZWGIS's screens and hand their results on.
    /// </summary>
    public class Gis_Commands
    {
        // Shapefile import and export

        // GML import
        [CommandMethod("GmlImport")]
        public static void GmlImport()
        {
            PromptResult path = Application.DocumentManager.MdiActiveDocument.Editor.GetString(
                new PromptStringOptions(ZWGis_Text.Get("IDS_GML_Import_Path_Prompt")) { AllowSpaces = true });
            if (path.Status != PromptStatus.OK)
                return;
            new GML_Importer(path.StringResult, true).Evaluate();
        }

        [CommandMethod("GMLTest")]
        public static void GMLTest()
        {
            T_GMLDrawer test = new T_GMLDrawer();
            test.Initialize();
            test.Evaluate();
            test.Finalize();
        }

        // Attribute jobs and the palette

        // WMS import

        // WFS import
        /// <summary>
        /// The servers come from WFS_Servers.txt beside the add-in; the drawing's CRS, when it has
        /// one, fixes the features' CRS.
        /// </summary>
        [CommandMethod("WfsImport")]
        public static void WfsImport()
        {
            string dir = System.IO.Path.GetDirectoryName(typeof(Gis_Commands).Assembly.Location);
            var form = new WFS.ZWWFS_Import_Form(new ZWGis_Text(), new GIS.GisServers(System.IO.Path.Combine(dir, "WFS_Servers.txt")),
                new GIS.Projections(), ActiveCRS.CRS);
            Application.ShowModalDialog(form);
        }

    }
}
