/*
 * Hosts the GIS attribute selection dialog in the CAD drawing. It sets captions for the grid
 * columns and buttons, lists the names from ShpTables, and loads a table's entities through the
 * constructor's transaction when that table is picked. Each loaded set is kept in ItemsByTable
 * under its table name, so it can be read after the dialog closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GIS;

using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;

using Texts = GIS.Gis_Texts;
using ZWLibrary;

namespace ZWGIS
{
	public class ZWGis_Select_dlg : Gis_Select_dlg
	{
		public ShpEntitiesByTableName ItemsByTable { get; } = new ShpEntitiesByTableName();

		/// <summary>
		/// This transaction belongs to the caller and must stay open while tables are picked.
		/// </summary>
		Transaction _tr;

		public ZWGis_Select_dlg(Transaction tr)
		{
			_tr = tr;
		}

		override public void initLabels()
		{
			// The printer is set before the captions, so base messages go through ZwGisPrinter.
			SetPrinter(new ZwGisPrinter());

			setColumnHeader(Gis_Select_grid.COLUMN_PROPERTY_NAME, ZWGis_Text.Get("IDS_Property_Header_Label"));
			setColumnHeader(Gis_Select_grid.COLUMN_COMPARE_NAME, ZWGis_Text.Get("IDS_Compare_Header_Label"));
			setColumnHeader(Gis_Select_grid.COLUMN_VALUE_NAME, ZWGis_Text.Get("IDS_Value_Header_Label"));
			setColumnHeader(Gis_Select_grid.COLUMN_SEL_NAME, ZWGis_Text.Get("IDS_Select_Header_Label"));
			setColumnHeader(Gis_Select_grid.COLUMN_OPERATOR_NAME, ZWGis_Text.Get("IDS_Operator_Header_Label"));
			setControlLabel("select_btn", ZWGis_Text.Get("IDS_Select_Button_Label"));
			setControlLabel("cancel_btn", ZWGis_Text.Get("IDS_Cancel_Button_Label"));
			setControlLabel("Table_label", ZWGis_Text.Get("IDS_Table_Label"));
			setDialogLabel(ZWGis_Text.Get("IDS_Select_Dialog_Label"));
			SetUniqueOKLabel(ZWGis_Text.Get("IDS_Use_Button_Label"));
		}

		override public void Print(string msg)
		{
			ZWLibrary.ZWPrinter.Print(msg);
		}

		public override void initTablesList()
		{
			List<string> names = new ShpTables().Names;

			setTablesItems(names);
		}

		protected override void tableSelected(string tableName)
		{
			base.tableSelected(tableName);

			// Each pick builds a new ShpEntities filtered to that table name and stores it under
			// the name, so picking the same table again loads it again.
			ShpEntities items = new ShpEntities(ShpFilterByTableName.Filter(tableName), _tr);

			ItemsByTable[tableName] = items;
			SetTable(items.Table);
		}
	}
}
