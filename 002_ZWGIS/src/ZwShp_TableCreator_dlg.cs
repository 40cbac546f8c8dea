/*
 * Localizes the table creator dialog and passes each table and field edit to the Shp table helpers
 * before the base dialog updates itself. Most overrides call a helper first and run the base
 * handling only when it returns OK, so a rejected change leaves the dialog as it was. CreateTable
 * differs: it prints a failing status and adds the table anyway.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;

namespace ZWGIS
{
    public class ZwShp_TableCreator_dlg : Gis_TableCreator_dlg
    {



        protected override void initlabels()
        {
            this.Text = ZWGis_Text.Get("IDS_TableCreatorDlg_Label");
            setControlLabel("table_label", ZWGis_Text.Get("IDS_TableCreatorDlg_SelectTable_Label"));
            setControlLabel("_cancel", ZWGis_Text.Get("IDS_TableCreatorDlg_Close_Button"));

            // Maps each column type the dialog offers to its localized display name. Each type can
            // appear only once, since Add throws on a duplicate key.
            Dictionary<Type, string> types = new Dictionary<Type, string>() ;
            types.Add(typeof(string), ZWGis_Text.Get("IDS_Table_DataType_String"));
            types.Add(typeof(int), ZWGis_Text.Get("IDS_Table_DataType_Integer"));
            types.Add(typeof(double), ZWGis_Text.Get("IDS_Table_DataType_Double"));
            types.Add(typeof(DateTime), ZWGis_Text.Get("IDS_Table_DataType_DateTime"));
            types.Add(typeof(bool), ZWGis_Text.Get("IDS_Table_DataType_Boolean"));

            SetDataTypeLabels(types);


         }

        protected override string newTablename()
        {
            return ZWGis_Text.Get("IDS_Table_NewTable_Name");
        }
        protected override string addTableLabel()
        {
            return ZWGis_Text.Get("IDS_TableCreatorDlg_NewTable_Name");
        }
        protected override string newDataColumnName()
        {
            return  ZWGis_Text.Get("IDS_Table_NewColumn_Name");
        }


        protected override void CreateTable()
        {
            // The table is created through the helper before the dialog lists it.
            var res = ShpTableCreator.Create(newTable);
            if (res != ErrorStatus.OK) ZWPrinter.Print(res);
            // This runs even when creation failed; the status has only been printed.
            AddTable(newTable);
        }

        protected override void AddField(int index)
        {
            // The helper receives a column built by newDataColumn. The index is used only by the
            // base dialog once the field has been added.
            var res = ShpTableCreator.AddField(SelectedTable, newDataColumn());
            if (res != ErrorStatus.OK) return;
            base.AddField(index);
        }

        protected override void RenameField(string field, string formattedValue)
        {
            var res = ShpTableCreator.RenameField(SelectedTable, field, formattedValue);
            if (res != ErrorStatus.OK) return;
            base.RenameField(field, formattedValue);
        }

        protected override void RetypeField(string field, Type dtype)
        {
            var table = SelectedTable;
            // DataColumnCollection returns null for an unknown name, and that null is passed on to
            // Retype.
            var column = table.Columns[field];
            var res = ShpTableColumnModificator.Retype(table, column, dtype);
            if (res != ErrorStatus.OK) return;
            base.RetypeField(field, dtype);
        }

        protected override void RedefineFieldDefault(string field, object value)
        {
            var table = SelectedTable;
            // Same lookup as in RetypeField. The new default is applied through the helper before
            // the dialog records it.
            var column = table.Columns[field];
            var res = ShpTableColumnModificator.ReSetDefault(table, column, value);
            if (res != ErrorStatus.OK) return;
            base.RedefineFieldDefault(field, value);
        }

        protected override bool RenameTable(DataTable table, string newName)
        {
            // The rename uses the current TableName, so it must run before the base call changes
            // the name. Returning false tells the caller the old name remains.
            var res = ShpTableRenamer.Run(table.TableName, newName);
            if (res != ErrorStatus.OK) return false;
            base.RenameTable(table, newName);
            return true;
        }

        protected override void Print(string msg)
        {
            ZWPrinter.Print(msg);
        }

        protected override string eraseTablePrompt()
        {
            return  ZWGis_Text.Get("IDS_EraseTableConfirm_prompt");
        }
        protected override string eraseTableHeader()
        {
            return ZWGis_Text.Get("IDS_EraseTableConfirm_header");
        }
        protected override string tableHasSychColumnError()
        {
            return  ZWGis_Text.Get("IDS_TableAlreadyHasSuchColumn_Error");
        }

        protected override void RemoveTable(DataTable table)
        {
            // The table is erased through the helper first, and the dialog drops it only on
            // success.
            var res = ShpTableEraser.Run(table);
            if (res != ErrorStatus.OK) return;
            base.RemoveTable(table);

        }


    }
}
