using System.Data;
using System.Text;
using System.Windows.Forms;

namespace GIS
{
	/// <summary>
	/// The query rows of the select dialog: property, comparison, value, a button that picks one
	/// of the property's values from the table shown, and the and/or that joins the row to the next.
	/// </summary>
	public class Gis_Select_grid : DataGridView
	{
		public const string COLUMN_PROPERTY_NAME = "property";
		public const string COLUMN_COMPARE_NAME = "compare";
		public const string COLUMN_VALUE_NAME = "value";
		public const string COLUMN_SEL_NAME = "sel";
		public const string COLUMN_OPERATOR_NAME = "operator";

		readonly DataGridViewComboBoxColumn _properties = new DataGridViewComboBoxColumn { Name = COLUMN_PROPERTY_NAME };

		public Gis_Select_grid()
		{
			var compare = new DataGridViewComboBoxColumn { Name = COLUMN_COMPARE_NAME };
			compare.Items.AddRange("=", "<>", "<", "<=", ">", ">=", "LIKE");
			var join = new DataGridViewComboBoxColumn { Name = COLUMN_OPERATOR_NAME };
			join.Items.AddRange("AND", "OR");
			Columns.Add(_properties);
			Columns.Add(compare);
			Columns.Add(new DataGridViewTextBoxColumn { Name = COLUMN_VALUE_NAME });
			Columns.Add(new DataGridViewButtonColumn { Name = COLUMN_SEL_NAME, Text = "...", UseColumnTextForButtonValue = true });
			Columns.Add(join);
			CellContentClick += OnCellContentClick;
		}

		/// <summary>
		/// The table whose columns are offered as properties; null shows none.
		/// </summary>
		public DataTable Table { get; private set; }

		public string UniqueOKLabel { get; set; } = "OK";

		public void SetTable(DataTable table)
		{
			Rows.Clear();
			_properties.Items.Clear();
			Table = table;
			if (table == null) return;
			foreach (DataColumn column in table.Columns) _properties.Items.Add(column.ColumnName);
		}

		/// <summary>
		/// The rows as a DataTable.Select filter, e.g. "[NAME] = 'Oak' OR [AREA] > 5". Rows without a
		/// property or comparison are left out; text and LIKE values are quoted, dates put in #.
		/// </summary>
		public string Query
		{
			get
			{
				var query = new StringBuilder();
				string join = null;
				foreach (DataGridViewRow row in Rows)
				{
					var property = row.Cells[COLUMN_PROPERTY_NAME].Value as string;
					var compare = row.Cells[COLUMN_COMPARE_NAME].Value as string;
					if (property == null || compare == null) continue;
					if (join != null) query.Append(' ').Append(join).Append(' ');
					query.Append('[').Append(property).Append("] ").Append(compare).Append(' ')
						.Append(literal(Table.Columns[property].DataType, compare, row.Cells[COLUMN_VALUE_NAME].Value?.ToString() ?? ""));
					join = row.Cells[COLUMN_OPERATOR_NAME].Value as string ?? "AND";
				}
				return query.ToString();
			}
		}

		static string literal(System.Type type, string compare, string value)
		{
			if (type == typeof(string) || compare == "LIKE") return "'" + value.Replace("'", "''") + "'";
			if (type == typeof(System.DateTime)) return "#" + value + "#";
			return value;
		}

		/// <summary>
		/// The row's button lists the distinct values of its property; the one used becomes the
		/// row's value.
		/// </summary>
		void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || Columns[e.ColumnIndex].Name != COLUMN_SEL_NAME) return;
			var property = Rows[e.RowIndex].Cells[COLUMN_PROPERTY_NAME].Value as string;
			if (property == null) return;
			var values = new ListBox { Dock = DockStyle.Fill };
			foreach (DataRow row in Table.DefaultView.ToTable(true, property).Rows) values.Items.Add(row[0].ToString());
			var use = new Button { Text = UniqueOKLabel, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			using (var form = new Form { Text = property, AcceptButton = use, Controls = { values, use } })
			{
				if (form.ShowDialog(this) == DialogResult.OK && values.SelectedItem != null)
					Rows[e.RowIndex].Cells[COLUMN_VALUE_NAME].Value = values.SelectedItem;
			}
		}
	}
}
