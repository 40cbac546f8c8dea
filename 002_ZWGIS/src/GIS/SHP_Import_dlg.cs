using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.Windows.Forms;
using DotSpatial.Data;
using Library;

namespace GIS
{
    /// <summary>
    /// The shapefile import dialog: file, source and target coordinate systems, layer (one layer or
    /// one per value of a field, random colours for new layers), labels and polygon fill. Options is
    /// shown when the dialog loads and written back when it is closed with OK; an empty file field
    /// keeps it open.
    /// </summary>
    public abstract class SHP_Import_dlg : Form
    {
        protected ITextProvider _txts;
        Projections _projections;

        GroupBox file_group = new GroupBox { Name = "file_group", Location = new Point(10, 10), Size = new Size(400, 50) };
        TextBox file_path = new TextBox { Name = "file_path", Location = new Point(10, 20), Width = 340 };
        Button browse_button = new Button { Name = "browse_button", Location = new Point(355, 18), Width = 35, Text = "..." };
        GroupBox CRC_group = new GroupBox { Name = "CRC_group", Location = new Point(10, 65), Size = new Size(400, 75) };
        Label sourceCRC = new Label { Name = "sourceCRC", Location = new Point(10, 22), AutoSize = true };
        ComboBox sourceCRC_list = new ComboBox { Name = "sourceCRC_list", Location = new Point(100, 19), Width = 290, DropDownStyle = ComboBoxStyle.DropDownList };
        Label targetCRC = new Label { Name = "targetCRC", Location = new Point(10, 48), AutoSize = true };
        ComboBox targetCRC_list = new ComboBox { Name = "targetCRC_list", Location = new Point(100, 45), Width = 290, DropDownStyle = ComboBoxStyle.DropDownList };
        GroupBox general_group = new GroupBox { Name = "general_group", Location = new Point(10, 145), Size = new Size(400, 105) };
        Label layer_label = new Label { Name = "layer_label", Location = new Point(10, 22), AutoSize = true };
        ComboBox layer_list = new ComboBox { Name = "layer_list", Location = new Point(100, 19), Width = 290 };
        CheckBox useFieldValuesForLayer_check = new CheckBox { Name = "useFieldValuesForLayer_check", Location = new Point(10, 47), Width = 185 };
        ComboBox field_list = new ComboBox { Name = "field_list", Location = new Point(200, 45), Width = 190, DropDownStyle = ComboBoxStyle.DropDownList };
        CheckBox aplyRandomColors_check = new CheckBox { Name = "aplyRandomColors_check", Location = new Point(10, 75), Width = 380 };
        GroupBox label_group = new GroupBox { Name = "label_group", Location = new Point(10, 255), Size = new Size(400, 55) };
        CheckBox label_check = new CheckBox { Name = "label_check", Location = new Point(10, 22), Width = 100 };
        ComboBox label_field_list = new ComboBox { Name = "label_field_list", Location = new Point(115, 20), Width = 175, DropDownStyle = ComboBoxStyle.DropDownList };
        Button label_options = new Button { Name = "label_options", Location = new Point(300, 18), Width = 90 };
        GroupBox polygon_group = new GroupBox { Name = "polygon_group", Location = new Point(10, 315), Size = new Size(400, 55) };
        CheckBox fillByHatch_check = new CheckBox { Name = "fillByHatch_check", Location = new Point(10, 22), Width = 280 };
        Button hatch_advanced_button = new Button { Name = "hatch_advanced_button", Location = new Point(300, 18), Width = 90 };
        Button OK_button = new Button { Name = "OK_button", Location = new Point(240, 380), DialogResult = DialogResult.OK };
        Button cancel_button = new Button { Name = "cancel_button", Location = new Point(330, 380), DialogResult = DialogResult.Cancel };

        protected SHP_Import_dlg(Projections projections, ITextProvider txts)
        {
            _projections = projections;
            _txts = txts;
            file_group.Controls.AddRange(new Control[] { file_path, browse_button });
            CRC_group.Controls.AddRange(new Control[] { sourceCRC, sourceCRC_list, targetCRC, targetCRC_list });
            general_group.Controls.AddRange(new Control[] { layer_label, layer_list, useFieldValuesForLayer_check, field_list, aplyRandomColors_check });
            label_group.Controls.AddRange(new Control[] { label_check, label_field_list, label_options });
            polygon_group.Controls.AddRange(new Control[] { fillByHatch_check, hatch_advanced_button });
            Controls.AddRange(new Control[] { file_group, CRC_group, general_group, label_group, polygon_group, OK_button, cancel_button });
            ClientSize = new Size(420, 415);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = OK_button;
            CancelButton = cancel_button;

            browse_button.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "Shapefile (*.shp)|*.shp" })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) file_path.Text = dlg.FileName;
                }
            };
            file_path.TextChanged += (s, e) => readFields();
            label_options.Click += (s, e) =>
            {
                SHP_Import_Labeling_dlg dlg = newlabelingDlg();
                dlg._labeling_ctrl.Attachements = Attachements;
                dlg._labeling_ctrl.TextStyles = TextStyles;
                dlg.Options = Options.Labeling;
                dlg.ShowDialog(this);
            };
            hatch_advanced_button.Click += (s, e) =>
            {
                Hatch_Advanced_dlg dlg = newHatchOptionsSelector();
                dlg.Options = Options.Hatching;
                dlg.ShowDialog(this);
            };
            Load += (s, e) => showOptions();
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK) return;
                if (string.IsNullOrWhiteSpace(file_path.Text))
                {
                    file_group.BackColor = Color.IndianRed;
                    Print(_txts.get("IDS_Import_NoFile"));
                    e.Cancel = true;
                    return;
                }
                readOptions();
            };
        }

        public SHP_Import_options Options { get; set; }

        void showOptions()
        {
            initLabels();
            initLayers();
            _projections.Fill(sourceCRC_list, Options.SourceProjection);
            _projections.Fill(targetCRC_list, Options.Projection);
            file_path.Text = Options.SelectedPath;
            layer_list.Text = Options.LayerOptions.Layer;
            useFieldValuesForLayer_check.Checked = Options.LayerOptions.Mode == SHP_Import_LayerOptions.LayeringMode.FieldValue;
            aplyRandomColors_check.Checked = Options.LayerOptions.RandomColors;
            label_check.Checked = Options.DrawLabels;
            fillByHatch_check.Checked = Options.FillByHatches;
        }

        void readOptions()
        {
            Options.SelectedPath = file_path.Text;
            Options.SourceProjection = _projections.Selected(sourceCRC_list);
            Options.Projection = _projections.Selected(targetCRC_list);
            Options.LayerOptions.Layer = layer_list.Text;
            Options.LayerOptions.Mode = useFieldValuesForLayer_check.Checked ? SHP_Import_LayerOptions.LayeringMode.FieldValue : SHP_Import_LayerOptions.LayeringMode.ZwLayer;
            Options.LayerOptions.Field = field_list.SelectedItem as string;
            Options.LayerOptions.RandomColors = aplyRandomColors_check.Checked;
            // Labels need an attribute to show, so a file without fields is imported unlabelled.
            Options.Labeling.SelectedAttribute = label_field_list.SelectedItem as string;
            Options.DrawLabels = label_check.Checked && Options.Labeling.SelectedAttribute != null;
            Options.FillByHatches = fillByHatch_check.Checked;
        }

        /// <summary>
        /// The field lists follow the file field; a path that is not (yet) a file empties them.
        /// </summary>
        void readFields()
        {
            field_list.Items.Clear();
            label_field_list.Items.Clear();
            if (!File.Exists(file_path.Text)) return;
            foreach (DataColumn column in Shapefile.OpenFile(file_path.Text).DataTable.Columns)
            {
                field_list.Items.Add(column.ColumnName);
                label_field_list.Items.Add(column.ColumnName);
            }
            if (field_list.Items.Count == 0) return;
            field_list.SelectedIndex = 0;
            label_field_list.SelectedIndex = 0;
        }

        /// <summary>
        /// A one-name call labels that control of the dialog; a two-name call labels a control of
        /// the named group.
        /// </summary>
        protected void setControlLabel(string name, string text)
        {
            Controls[name].Text = text;
        }

        protected void setControlLabel(string group, string name, string text)
        {
            Controls[group].Controls[name].Text = text;
        }

        protected void setLayers(List<string> layers)
        {
            layer_list.Items.AddRange(layers.ToArray());
        }

        protected abstract void initLabels();
        protected abstract void Print(string msg);
        protected abstract void initLayers();

        /// <summary>
        /// The nine attachment names, top left to bottom right; list position i stands for
        /// attachment i + 1.
        /// </summary>
        protected abstract List<string> Attachements { get; }

        protected abstract List<string> TextStyles { get; }
        protected abstract SHP_Import_Labeling_dlg newlabelingDlg();
        protected abstract Hatch_Advanced_dlg newHatchOptionsSelector();
    }
}
