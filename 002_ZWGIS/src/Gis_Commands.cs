using System.IO;
using System.Windows.Forms;
using DotSpatial.Data;
using GIS;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.SHP;
using ZWLibrary;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWGIS
{
    /// <summary>
    /// The commands that open ZWGIS's screens and hand their results on.
    /// </summary>
    public class Gis_Commands
    {
        // Shapefile import and export

        /// <summary>
        /// Draws the chosen shapefile, then puts it on its layers, fills polygons and labels as
        /// chosen. A file that is not there is reported and nothing is drawn.
        /// </summary>
        [CommandMethod("ShpImport")]
        public static void ShpImport()
        {
            var dlg = new ZWGis_Import_dlg(new Projections());
            dlg.Options = new SHP_Import_Default_options();
            if (Application.ShowModalDialog(dlg) != DialogResult.OK) return;
            var opts = dlg.Options;
            if (!File.Exists(opts.SelectedPath))
            {
                ZWPrinter.Print(ZWGis_Text.Get("IDS_Import_FileMissing") + " " + opts.SelectedPath);
                return;
            }

            var importer = new SHP_Importer(opts.SelectedPath) { Options = opts };
            importer.Initialize();
            if (opts.SourceProjection != null) importer.sf.Projection = opts.SourceProjection;
            importer.Evaluate();

            var decorators = new ZWGisDecorators(importer.Drawn);
            if (opts.LayerOptions.Mode == SHP_Import_LayerOptions.LayeringMode.FieldValue)
                decorators.Add(new SHP_Importer_ByFieldLayerDecorator(opts.LayerOptions.Field, opts.LayerOptions.RandomColors));
            else
                decorators.Add(new SHP_Importer_LayerDecorator(opts.LayerOptions.Layer));
            if (opts.FillByHatches && importer.sf.FeatureType == FeatureType.Polygon)
                decorators.Add(new SHP_Importer_FillDecorator(opts.Hatching));
            if (opts.DrawLabels)
                decorators.Add(new SHP_Importer_LabelingDecorator(opts.Labeling));
            decorators.Evaluate();
        }

        /// <summary>
        /// Writes the wizard's selection as a shapefile; the drawing's coordinate system is offered
        /// as the current one.
        /// </summary>
        [CommandMethod("ShpExport")]
        public static void ShpExport()
        {
            var opts = new Gis_Export_options { CurentProjection = ActiveCRS.CRS };
            var dlg = new ZWGis_Export_dlg(opts, new Projections(), null);
            if (Application.ShowModalDialog(dlg) != DialogResult.OK) return;
            if (opts.Format == Gis_Export_options.Formats.GML)
            {
                using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    new GML_Exporter { tr = tr, Items = dlg.Selected, Path = opts.Path }.Evaluate();
                return;
            }

            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                var res = new ZWSHP_Exporter(dlg.Selected, opts, tr).Run();
                if (res != ErrorStatus.OK) ZWPrinter.Print(res);
                tr.Commit();
            }
        }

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

        // Attributes and the palette

        /// <summary>
        /// The entities of the picked table that match the query become the selection; when none
        /// match, nothing is selected and the user is told.
        /// </summary>
        [CommandMethod("GisSelect")]
        public void GisSelect()
        {
            ObjectIdCollection ids = QuerySelection();
            if (ids == null) return;
            if (ids.Count == 0)
            {
                ZWPrinter.Print(ZWGis_Text.Get("IDS_No_Entities"));
                SSGet.ClearSelection();
                return;
            }
            SSGet.SetSelected(ids);
        }

        /// <summary>
        /// The entities of the picked table that match the query of ZWGis_Select_dlg; null when the
        /// dialog is cancelled.
        /// </summary>
        internal static ObjectIdCollection QuerySelection()
        {
            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                var dlg = new ZWGis_Select_dlg(tr);
                if (Application.ShowModalDialog(dlg) != DialogResult.OK) return null;
                var ids = new ZwShp_Selector(dlg.ItemsByTable[dlg.TableName].Table).Select(dlg.Query);
                tr.Commit();
                return ids ?? new ObjectIdCollection();
            }
        }

        [CommandMethod("GisTables")]
        public void GisTables()
        {
            var dlg = new ZwShp_TableCreator_dlg();
            foreach (var table in new ShpTables().Tables) dlg.AddTable(table);
            Application.ShowModalDialog(dlg);
        }

        /// <summary>
        /// Labels the selected GIS entities with the attribute and options picked in the dialog.
        /// </summary>
        [CommandMethod("GisLabel")]
        public void GisLabel()
        {
            ObjectIdCollection ids;
            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                ids = new Shp_Selector(SSGet.Select(ZWGis_Text.Get("IDS_Label_Select_Prompt")), tr).Filter();
                tr.Commit();
            }
            if (ids.Count == 0) return;
            var options = new Default_options { Attributes = new SHP_AttributesReader(ids).Attributes };
            if (Application.ShowModalDialog(new Shp_Label_options_dlg { Options = options }) != DialogResult.OK) return;
            new ShpLabeler(options) { Items = ids }.Run();
        }

        /// <summary>
        /// A table entity of the picked table's entities, dragged into place by the user.
        /// </summary>
        [CommandMethod("GisReport")]
        public void GisReport()
        {
            var dlg = new ZwShp_Table_Selector_dlg();
            dlg.setTablesItems(new ShpTables().Names);
            if (Application.ShowModalDialog(dlg) != DialogResult.OK) return;
            var ids = ShpFilterByTableName.Filter(dlg.SelectedTable);
            if (ids.Count == 0)
            {
                ZWPrinter.Print(ZWGis_Text.Get("IDS_No_Entities"));
                return;
            }
            var db = HostApplicationServices.WorkingDatabase;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var report = new Shp_Report_Table(ids) { Header = dlg.SelectedTable, Tr = tr };
                var res = report.Draw(1);
                if (res != ErrorStatus.OK)
                {
                    ZWPrinter.Print(res);
                    return;
                }
                var mover = new TableJigMover(report.Table) { Scale = 1 };
                while (!mover.Evaluate()) { }
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(report.Table);
                tr.AddNewlyCreatedDBObject(report.Table, true);
                tr.Commit();
            }
        }

        /// <summary>
        /// Shows the GIS palette again and lets selections refresh it.
        /// </summary>
        [CommandMethod("GisPanel")]
        public void ShowGisPanel()
        {
            Gis_Module._panel.Visible = true;
            GisPanel_mem.Enable();
        }

        // WMS import

        /// <summary>
        /// The servers come from WMS_Servers.txt beside the add-in and the maps go to its WMS_Maps
        /// folder; the drawing's CRS, when it has one, fixes the maps' CRS.
        /// </summary>
        [CommandMethod("WmsImport")]
        public static void WmsImport()
        {
            string dir = Path.GetDirectoryName(typeof(Gis_Commands).Assembly.Location);
            var form = new WMS.ZWWMS_Import_Form(new ZWGis_Text(), new GisServers(Path.Combine(dir, "WMS_Servers.txt")),
                Path.Combine(dir, "WMS_Maps"), new Projections(), ActiveCRS.CRS);
            Application.ShowModalDialog(form);
        }

        // WFS import
        /// <summary>
        /// The servers come from WFS_Servers.txt beside the add-in; the drawing's CRS, when it has
        /// one, fixes the features' CRS.
        /// </summary>
        [CommandMethod("WfsImport")]
        public static void WfsImport()
        {
            string dir = Path.GetDirectoryName(typeof(Gis_Commands).Assembly.Location);
            var form = new WFS.ZWWFS_Import_Form(new ZWGis_Text(), new GisServers(Path.Combine(dir, "WFS_Servers.txt")),
                new Projections(), ActiveCRS.CRS);
            Application.ShowModalDialog(form);
        }

    }
}
