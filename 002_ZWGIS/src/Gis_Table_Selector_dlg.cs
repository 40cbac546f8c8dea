/*
 * Shows a fixed-size form with a label, a drop-down of table names, OK and Cancel. Callers fill
 * the list with setTablesItems, show the form and read SelectedTable after OK. The texts come from
 * the subclass's initLabels when the form loads.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZWGIS
{
    /// <summary>
    /// Picks one table name from a list; OK stays disabled until one is picked.
    /// </summary>
    public abstract class Gis_Table_Selector_dlg : Form
    {
        Label table_label;
        ComboBox tables_list;
        Button OK_button;
        Button cancel_btn;

        protected Gis_Table_Selector_dlg()
        {
            table_label = new Label { Name = "table_label", Location = new System.Drawing.Point(12, 15), AutoSize = true };
            tables_list = new ComboBox { Name = "tables_list", Location = new System.Drawing.Point(100, 12), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            OK_button = new Button { Name = "OK_button", Location = new System.Drawing.Point(212, 50), Size = new System.Drawing.Size(88, 24), DialogResult = DialogResult.OK, Enabled = false };
            cancel_btn = new Button { Name = "cancel_btn", Location = new System.Drawing.Point(12, 50), Size = new System.Drawing.Size(88, 24), DialogResult = DialogResult.Cancel };
            // The first pick enables OK; as AcceptButton, OK also answers Enter.
            tables_list.SelectedIndexChanged += (s, e) => OK_button.Enabled = true;
            ClientSize = new System.Drawing.Size(312, 86);
            Controls.AddRange(new Control[] { table_label, tables_list, OK_button, cancel_btn });
            AcceptButton = OK_button;
            CancelButton = cancel_btn;
            Load += (s, e) => initLabels();
        }

        /// <summary>
        /// The picked name, or null while nothing is picked.
        /// </summary>
        public string SelectedTable => tables_list.SelectedItem as string;

        protected abstract void initLabels();

        public void setTablesItems(List<string> names)
        {
            // Replaces the whole list; a null list leaves it empty.
            tables_list.Items.Clear();
            if (names != null) tables_list.Items.AddRange(names.ToArray());
        }
    }
}
