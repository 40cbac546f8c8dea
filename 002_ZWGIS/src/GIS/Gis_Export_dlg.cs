/*
 * Builds a two-page wizard form in code and leaves the drawing side to subclasses: layer names,
 * picking entities, the query, selection by layer and the test for an empty selection. The
 * controls are filled on Load, not in the constructor, so the abstract Layers and the virtual
 * initLabels run only after the subclass constructor has finished. The wizard's CanGoOn hook is
 * set to selectionMade. Finish copies the second page into the options object passed in, and it is
 * the only place that writes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Library;

namespace GIS
{
    /// <summary>
    /// The export wizard: the first page chooses what is exported (everything, a layer, entities
    /// picked in the drawing, or an attribute query), the second the format, the file and the
    /// coordinate systems. Next is refused while nothing is selected; Finish writes the options.
    /// </summary>
    public abstract class Gis_Export_dlg : Form
    {
        protected ITextProvider _texts;
        Gis_Export_options _options;
        Projections _projections;

        protected Wizard exportWizard = new Wizard { Name = "exportWizard", Dock = DockStyle.Fill };
        Panel selection_page = new Panel { Name = "selection_page" };
        protected RadioButton selectAll = new RadioButton { Name = "selectAll", Location = new Point(10, 10), Width = 200, Checked = true };
        protected RadioButton selectOnLayer = new RadioButton { Name = "selectOnLayer", Location = new Point(10, 40), Width = 200 };
        ComboBox layer_list = new ComboBox { Name = "layer_list", Location = new Point(220, 38), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        protected RadioButton selectChoose = new RadioButton { Name = "selectChoose", Location = new Point(10, 70), Width = 200 };
        protected Button selectEntites_btn = new Button { Name = "selectEntites_btn", Location = new Point(220, 68), Width = 150 };
        protected RadioButton selectAdvanced = new RadioButton { Name = "selectAdvanced", Location = new Point(10, 100), Width = 200 };
        protected Button selectAdvanced_btn = new Button { Name = "selectAdvanced_btn", Location = new Point(220, 98), Width = 150 };
        Label selection_status = new Label { Name = "selection_status", Location = new Point(10, 135), AutoSize = true, ForeColor = Color.IndianRed };
        Panel output_page = new Panel { Name = "output_page" };
        protected Label export_type_label = new Label { Name = "export_type_label", Location = new Point(10, 13), AutoSize = true };
        ComboBox export_type_list = new ComboBox { Name = "export_type_list", Location = new Point(150, 10), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
        Label path_label = new Label { Name = "path_label", Location = new Point(10, 43), AutoSize = true };
        TextBox path_box = new TextBox { Name = "path_box", Location = new Point(150, 40), Width = 230 };
        Button browse_button = new Button { Name = "browse_button", Location = new Point(385, 38), Width = 35, Text = "..." };
        Label currentCRS_label = new Label { Name = "currentCRS_label", Location = new Point(10, 73), AutoSize = true };
        ComboBox currentCRS_list = new ComboBox { Name = "currentCRS_list", Location = new Point(150, 70), Width = 270, DropDownStyle = ComboBoxStyle.DropDownList };
        Label targetCRS_label = new Label { Name = "targetCRS_label", Location = new Point(10, 103), AutoSize = true };
        ComboBox targetCRS_list = new ComboBox { Name = "targetCRS_list", Location = new Point(150, 100), Width = 270, DropDownStyle = ComboBoxStyle.DropDownList };

        protected Gis_Export_dlg(Gis_Export_options opts, Projections projections, ITextProvider texts, Icon icon)
        {
            // A null options object is replaced by a fresh one, which gives format SHP (the enum's
            // first value), no path and no projections; null projections get a new Projections.
            _options = opts ?? new Gis_Export_options();
            _projections = projections ?? new Projections();
            _texts = texts;
            if (icon != null) Icon = icon;
            selection_page.Controls.AddRange(new Control[] { selectAll, selectOnLayer, layer_list, selectChoose, selectEntites_btn, selectAdvanced, selectAdvanced_btn, selection_status });
            output_page.Controls.AddRange(new Control[] { export_type_label, export_type_list, path_label, path_box, browse_button, currentCRS_label, currentCRS_list, targetCRS_label, targetCRS_list });
            exportWizard.Pages.Add(selection_page);
            exportWizard.Pages.Add(output_page);
            Controls.Add(exportWizard);
            ClientSize = new Size(440, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Escape goes to the wizard's own cancel button.
            CancelButton = exportWizard.cancel_button;

            // The page argument is ignored, so every attempt to go on runs the same selection
            // check.
            exportWizard.CanGoOn = page => selectionMade();
            selectEntites_btn.Click += (s, e) =>
            {
                // The radio button is checked before the pick, so the picked entities belong to
                // the option that selectionMade does not redo.
                selectChoose.Checked = true;
                askForEntities();
            };
            selectAdvanced_btn.Click += (s, e) =>
            {
                selectAdvanced.Checked = true;
                askForQuery();
            };
            browse_button.Click += (s, e) =>
            {
                // The filter uses the format name both as its text and as its extension, so SHP
                // gives "SHP|*.shp".
                using (var dlg = new SaveFileDialog { Filter = export_type_list.Text + "|*." + export_type_list.Text.ToLowerInvariant() })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) path_box.Text = dlg.FileName;
                }
            };
            // finish closes the modal form only by setting DialogResult.
            exportWizard.finish_button.Click += (s, e) => finish();
            Load += (s, e) =>
            {
                initLabels();
                // Layers is read on each load.
                layer_list.Items.AddRange(Layers.ToArray());
                export_type_list.Items.AddRange(Enum.GetNames(typeof(Gis_Export_options.Formats)));
                // The list is filled in enum order, so the numeric value of Format is its index:
                // SHP is 0 and GML is 1.
                export_type_list.SelectedIndex = (int)_options.Format;
                path_box.Text = _options.Path;
                // Both lists open on the stored projections, so options passed in again show the
                // earlier choices.
                _projections.Fill(currentCRS_list, _options.CurentProjection);
                _projections.Fill(targetCRS_list, _options.TargetProjection);
                // Page 0 is the selection page, the first one added.
                exportWizard.ShowPage(0);
            };
        }

        /// <summary>
        /// The base sets only the header and the second page's labels; overrides set the texts of
        /// the protected radio buttons, buttons and export_type_label.
        /// </summary>
        protected virtual void initLabels()
        {
            Text = _texts.get("IDS_Export_Header");
            path_label.Text = _texts.get("IDS_Export_Path_Label");
            currentCRS_label.Text = _texts.get("IDS_Export_CurrentCRS_Label");
            targetCRS_label.Text = _texts.get("IDS_Export_TargetCRS_Label");
        }

        protected abstract List<string> Layers { get; }

        /// <summary>
        /// Public, unlike the other hooks; the entity button calls it after selectChoose is
        /// checked.
        /// </summary>
        public abstract void askForEntities();

        /// <summary>
        /// The advanced selection: the entities that an attribute query matches.
        /// </summary>
        protected abstract void askForQuery();

        /// <summary>
        /// Receives "*" for every layer, or the layer list's text, which is empty while no layer is
        /// picked.
        /// </summary>
        protected abstract void selectByLayer(string layer);

        /// <summary>
        /// Read right after the selection step; true makes selectionMade refuse to go on.
        /// </summary>
        protected abstract bool nothingSelected();

        /// <summary>
        /// Everything is the selection of every layer ("*"); picked entities were taken when the
        /// button was pressed.
        /// </summary>
        bool selectionMade()
        {
            // The all or layer selection is redone on every check, which replaces any earlier
            // pick; a query or picked entities keep whatever the earlier button press left.
            if (selectAll.Checked) selectByLayer("*");
            else if (selectOnLayer.Checked) selectByLayer(layer_list.Text);
            // The status label doubles as the result: empty text means something is selected.
            selection_status.Text = nothingSelected() ? _texts.get("IDS_Export_NothingSelected") : "";
            return selection_status.Text == "";
        }

        /// <summary>
        /// An empty file field keeps the wizard open, its label marked.
        /// </summary>
        void finish()
        {
            if (string.IsNullOrWhiteSpace(path_box.Text))
            {
                path_label.ForeColor = Color.IndianRed;
                return;
            }
            // The cast depends on the list order matching the enum, as set on Load.
            _options.Format = (Gis_Export_options.Formats)export_type_list.SelectedIndex;
            _options.Path = path_box.Text;
            // Each projection is read from the list's current item.
            _options.CurentProjection = _projections.Selected(currentCRS_list);
            _options.TargetProjection = _projections.Selected(targetCRS_list);
            DialogResult = DialogResult.OK;
        }
    }
}
