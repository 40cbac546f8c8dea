using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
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

        // GML import

        // Attribute jobs and the palette

        /// <summary>
        /// The entities of the picked table that match the query become the selection; when none
        /// match, nothing is selected and the user is told.
        /// </summary>
        [CommandMethod("GisSelect")]
        public void GisSelect()
        {
            ObjectIdCollection ids;
            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                var dlg = new ZWGis_Select_dlg(tr);
                if (Application.ShowModalDialog(dlg) != DialogResult.OK) return;
                ids = new ZwShp_Selector(dlg.ItemsByTable[dlg.TableName].Table).Select(dlg.Query);
                tr.Commit();
            }
            if (ids == null || ids.Count == 0)
            {
                ZWPrinter.Print(ZWGis_Text.Get("IDS_No_Entities"));
                SSGet.ClearSelection();
                return;
            }
            SSGet.SetSelected(ids);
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

        // WFS import

    }
}
