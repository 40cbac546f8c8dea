/*
 * Keeps a list of DataTables in step with a combo box whose extra last item creates a new table,
 * and shows the selected table's columns as grid rows: one row per column, with its name, type and
 * default. The subclass supplies the texts, the type names, CreateTable and Print, and it may
 * override the virtual edit members. Grid edits flow from CellValueChanged through OnFieldChanged
 * to those members. showField then rewrites the row from the DataTable, and the _showing flag
 * keeps those rewrites from being read back as new edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ZWGIS
{
    /// <summary>
    /// Table editor: the list of tables (its last item makes a new one), the shown table's name and
    /// a grid of its fields (name, type, default). Each edit goes to the virtual member named
    /// after it; the grid is then shown again from the table, so a refused edit is taken back.
    /// </summary>
    public abstract class Gis_TableCreator_dlg : Form
    {
        /// <summary>
        /// Cell indexes of the grid's columns, in the order InitializeComponent adds them.
        /// </summary>
        const int NAME = 0, TYPE = 1, DEFAULT = 2;

        Label table_label;
        ComboBox tables_list;
        TextBox table_name;
        Button erase_table;
        DataGridView fields_grid;
        DataGridViewComboBoxColumn type_column;
        Button add_field;
        Button _cancel;

        /// <summary>
        /// Item i here matches item i of tables_list, which has one more item, the new-table entry,
        /// at index _tables.Count.
        /// </summary>
        readonly List<DataTable> _tables = new List<DataTable>();
        /// <summary>
        /// Maps each offered data type to its text in the type column; showField looks it up by
        /// type and OnFieldChanged by text.
        /// </summary>
        Dictionary<Type, string> _types = new Dictionary<Type, string>();
        /// <summary>
        /// True while code writes the grid, so OnFieldChanged ignores the CellValueChanged events
        /// this raises.
        /// </summary>
        bool _showing;

        /// <summary>
        /// The table made when the new-table item is picked, before CreateTable.
        /// </summary>
        protected DataTable newTable;

        protected Gis_TableCreator_dlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null while nothing (index -1) or the new-table item (index _tables.Count) is selected.
        /// </summary>
        public DataTable SelectedTable => tables_list.SelectedIndex >= 0 && tables_list.SelectedIndex < _tables.Count ? _tables[tables_list.SelectedIndex] : null;

        protected abstract void initlabels();
        protected abstract string newTablename();
        protected abstract string addTableLabel();
        protected abstract string newDataColumnName();
        protected abstract void CreateTable();
        protected abstract void Print(string msg);
        protected abstract string eraseTablePrompt();
        protected abstract string eraseTableHeader();
        protected abstract string tableHasSychColumnError();

        protected void setControlLabel(string control, string text) => Controls[control].Text = text;

        /// <summary>
        /// The type cells can show only texts listed among these choices.
        /// </summary>
        protected void SetDataTypeLabels(Dictionary<Type, string> types)
        {
            _types = types;
            type_column.Items.AddRange(types.Values.ToArray());
        }

        /// <summary>
        /// A text field named newDataColumnName, numbered when the shown table has that name.
        /// </summary>
        protected DataColumn newDataColumn() => new DataColumn(unique(newDataColumnName(), SelectedTable.Columns.Contains), typeof(string));

        /// <summary>
        /// Tries name, then name1, name2 and so on until taken says no: with "Field" and "Field1"
        /// taken, it returns "Field2".
        /// </summary>
        static string unique(string name, Func<string, bool> taken)
        {
            var result = name;
            for (int i = 1; taken(result); i++) result = name + i;
            return result;
        }

        /// <summary>
        /// Lists the table before the new-table item and shows it.
        /// </summary>
        public void AddTable(DataTable table)
        {
            _tables.Add(table);
            // Inserted just before the new-table item, which stays last: with two tables listed,
            // the third goes to index 2 and the new-table item moves to 3.
            tables_list.Items.Insert(_tables.Count - 1, table.TableName);
            // Setting the index raises OnTableChanged only when it changes, so showTable is also
            // called directly.
            tables_list.SelectedIndex = _tables.Count - 1;
            showTable();
        }

        /// <summary>
        /// OnAddField passes the column count, so the new column stays at the end.
        /// </summary>
        protected virtual void AddField(int index)
        {
            var column = newDataColumn();
            SelectedTable.Columns.Add(column);
            column.SetOrdinal(index);
        }

        protected virtual void RenameField(string field, string formattedValue) => SelectedTable.Columns[field].ColumnName = formattedValue;

        protected virtual void RetypeField(string field, Type dtype) => SelectedTable.Columns[field].DataType = dtype;

        protected virtual void RedefineFieldDefault(string field, object value) => SelectedTable.Columns[field].DefaultValue = value;

        /// <summary>
        /// Returning false makes OnTableNameValidated put the old name back in the text box; this
        /// base version always accepts.
        /// </summary>
        protected virtual bool RenameTable(DataTable table, string newName)
        {
            table.TableName = newName;
            tables_list.Items[_tables.IndexOf(table)] = newName;
            return true;
        }

        protected virtual void RemoveTable(DataTable table)
        {
            // Removes at the same index from both lists to keep them aligned, then selects
            // nothing, which empties the name box and the grid.
            var i = _tables.IndexOf(table);
            _tables.RemoveAt(i);
            tables_list.Items.RemoveAt(i);
            tables_list.SelectedIndex = -1;
            showTable();
        }

        void OnLoad(object sender, EventArgs e)
        {
            // The abstract text members are first called here, on Load, after the subclass's
            // constructor has run; the new-table item added now lands after any tables AddTable
            // listed before the form was shown.
            initlabels();
            tables_list.Items.Add(addTableLabel());
            erase_table.Text = eraseTableHeader();
            showTable();
        }

        void OnTableChanged(object sender, EventArgs e)
        {
            // The new-table item was picked: a table with a unique name and one text field goes to
            // newTable, and CreateTable decides what follows; with "Table" and "Table1" present,
            // the new name is "Table2".
            if (tables_list.SelectedIndex == _tables.Count)
            {
                newTable = new DataTable(unique(newTablename(), n => _tables.Exists(t => t.TableName == n)));
                newTable.Columns.Add(newDataColumnName(), typeof(string));
                CreateTable();
                return;
            }
            showTable();
        }

        void OnTableNameValidated(object sender, EventArgs e)
        {
            var table = SelectedTable;
            // An empty or unchanged name is ignored.
            if (table == null || table_name.Text.Length == 0 || table_name.Text == table.TableName) return;
            if (!RenameTable(table, table_name.Text)) table_name.Text = table.TableName;
        }

        void OnEraseTable(object sender, EventArgs e)
        {
            if (SelectedTable != null && MessageBox.Show(this, eraseTablePrompt(), eraseTableHeader(), MessageBoxButtons.YesNo) == DialogResult.Yes)
                RemoveTable(SelectedTable);
        }

        void OnAddField(object sender, EventArgs e)
        {
            if (SelectedTable == null) return;
            AddField(SelectedTable.Columns.Count);
            showTable();
        }

        void OnFieldChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips values written by showTable or showField, and events of the header row (-1).
            if (_showing || e.RowIndex < 0) return;
            // Grid row i shows column i of the shown table, as showTable builds them.
            var column = SelectedTable.Columns[e.RowIndex];
            var value = fields_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;
            if (e.ColumnIndex == NAME)
            {
                // An empty or unchanged name does nothing, and a name already in the table prints
                // an error instead of renaming. A type text maps back to its Type through _types,
                // and an empty default is stored as DBNull.
                if (string.IsNullOrEmpty(value) || value == column.ColumnName) { }
                else if (SelectedTable.Columns.Contains(value)) Print(tableHasSychColumnError());
                else RenameField(column.ColumnName, value);
            }
            else if (e.ColumnIndex == TYPE) RetypeField(column.ColumnName, _types.First(p => p.Value == value).Key);
            else RedefineFieldDefault(column.ColumnName, string.IsNullOrEmpty(value) ? (object)DBNull.Value : value);
            // Redraws the row from the column, so a refused rename or an edit a subclass did not
            // apply is shown undone.
            showField(e.RowIndex);
        }

        void showTable()
        {
            // Clears the grid with _showing set, then adds one empty row per column, which
            // showField fills.
            _showing = true;
            table_name.Text = SelectedTable?.TableName ?? "";
            fields_grid.Rows.Clear();
            _showing = false;
            if (SelectedTable == null || SelectedTable.Columns.Count == 0) return;
            fields_grid.Rows.Add(SelectedTable.Columns.Count);
            for (int i = 0; i < SelectedTable.Columns.Count; i++) showField(i);
        }

        void showField(int i)
        {
            _showing = true;
            var column = SelectedTable.Columns[i];
            var cells = fields_grid.Rows[i].Cells;
            cells[NAME].Value = column.ColumnName;
            // A type with no text in _types leaves the type cell empty.
            cells[TYPE].Value = _types.TryGetValue(column.DataType, out var type) ? type : null;
            // DBNull, a DataColumn's default when none is set, shows as an empty cell.
            cells[DEFAULT].Value = column.DefaultValue is DBNull ? "" : column.DefaultValue.ToString();
            _showing = false;
        }

        void InitializeComponent()
        {
            table_label = new Label { Name = "table_label", Location = new System.Drawing.Point(12, 15), AutoSize = true };
            tables_list = new ComboBox { Name = "tables_list", Location = new System.Drawing.Point(100, 12), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            table_name = new TextBox { Name = "table_name", Location = new System.Drawing.Point(100, 42), Width = 200 };
            erase_table = new Button { Name = "erase_table", Location = new System.Drawing.Point(310, 11), Size = new System.Drawing.Size(88, 24) };
            type_column = new DataGridViewComboBoxColumn { Name = "type" };
            fields_grid = new DataGridView { Name = "fields_grid", Location = new System.Drawing.Point(12, 72), Size = new System.Drawing.Size(386, 200), AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            fields_grid.Columns.Add("name", "");
            fields_grid.Columns.Add(type_column);
            fields_grid.Columns.Add("default", "");
            add_field = new Button { Name = "add_field", Location = new System.Drawing.Point(12, 280), Size = new System.Drawing.Size(24, 24), Text = "+" };
            _cancel = new Button { Name = "_cancel", Location = new System.Drawing.Point(310, 280), Size = new System.Drawing.Size(88, 24), DialogResult = DialogResult.Cancel };
            tables_list.SelectedIndexChanged += OnTableChanged;
            table_name.Validated += OnTableNameValidated;
            erase_table.Click += OnEraseTable;
            add_field.Click += OnAddField;
            fields_grid.CellValueChanged += OnFieldChanged;
            ClientSize = new System.Drawing.Size(410, 316);
            Controls.AddRange(new Control[] { table_label, tables_list, table_name, erase_table, fields_grid, add_field, _cancel });
            CancelButton = _cancel;
            Load += OnLoad;
        }
    }
}
