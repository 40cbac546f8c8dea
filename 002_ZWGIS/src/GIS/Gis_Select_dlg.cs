/*
 * The dialog is laid out by InitializeComponent and fills itself on Load through the virtual
 * initLabels and initTablesList, which subclasses override using the public setters. Picking a
 * table only records its name and enables OK; the grid's rows come from SetTable. Closing with OK
 * test-runs the query through DataTable.Select on the grid's table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace GIS
{
	/// <summary>
	/// Select-by-attributes dialog: a list of tables and the query rows over the table shown. OK is
	/// refused, with the reason printed, while the query does not parse.
	/// </summary>
	public class Gis_Select_dlg : Form
	{
		Label Table_label;
		ComboBox tables_list;
		Gis_Select_grid query_grid;
		Button select_btn;
		Button cancel_btn;
		/// <summary>
		/// Optional: without a printer the parse error is not shown, but closing is still refused.
		/// </summary>
		Printer _printer;

		public Gis_Select_dlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The table picked in the list; null until one is picked.
		/// </summary>
		public string TableName { get; private set; }

		public string Query => query_grid.Query;

		public virtual void initLabels() { }

		public virtual void initTablesList() { }

		public virtual void Print(string msg)
		{
			_printer?.Print(msg);
		}

		protected virtual void tableSelected(string tableName)
		{
			TableName = tableName;
			// OK stays disabled until the first table is picked.
			select_btn.Enabled = true;
		}

		public void SetPrinter(Printer printer) => _printer = printer;

		public void setColumnHeader(string column, string text) => query_grid.Columns[column].HeaderText = text;

		/// <summary>
		/// Looks up a direct child control by Name, for example "Table_label".
		/// </summary>
		public void setControlLabel(string control, string text) => Controls[control].Text = text;

		public void setDialogLabel(string text) => Text = text;

		public void SetUniqueOKLabel(string text) => query_grid.UniqueOKLabel = text;

		public void setTablesItems(List<string> names)
		{
			tables_list.Items.Clear();
			if (names != null) tables_list.Items.AddRange(names.ToArray());
		}

		public void SetTable(DataTable table) => query_grid.SetTable(table);

		void OnLoad(object sender, EventArgs e)
		{
			initLabels();
			initTablesList();
		}

		void OnTableChanged(object sender, EventArgs e) => tableSelected(tables_list.SelectedItem as string);

		void OnClosing(object sender, FormClosingEventArgs e)
		{
			// A cancel, or a grid with no table, skips the test, so any query text passes.
			if (DialogResult != DialogResult.OK || query_grid.Table == null) return;
			try
			{
				query_grid.Table.Select(Query);
			}
			catch (Exception ex)
			{
				Print(ex.Message);
				e.Cancel = true;
			}
		}

		void InitializeComponent()
		{
			Table_label = new Label { Name = "Table_label", Location = new System.Drawing.Point(12, 15), AutoSize = true };
			tables_list = new ComboBox { Name = "tables_list", Location = new System.Drawing.Point(100, 12), Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
			query_grid = new Gis_Select_grid { Name = "query_grid", Location = new System.Drawing.Point(12, 45), Size = new System.Drawing.Size(560, 200) };
			query_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			select_btn = new Button { Name = "select_btn", Location = new System.Drawing.Point(484, 255), Size = new System.Drawing.Size(88, 24), DialogResult = DialogResult.OK, Enabled = false };
			select_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancel_btn = new Button { Name = "cancel_btn", Location = new System.Drawing.Point(12, 255), Size = new System.Drawing.Size(88, 24), DialogResult = DialogResult.Cancel };
			cancel_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			tables_list.SelectedIndexChanged += OnTableChanged;
			ClientSize = new System.Drawing.Size(584, 291);
			Controls.AddRange(new Control[] { Table_label, tables_list, query_grid, select_btn, cancel_btn });
			AcceptButton = select_btn;
			CancelButton = cancel_btn;
			Load += OnLoad;
			FormClosing += OnClosing;
		}
	}
}
