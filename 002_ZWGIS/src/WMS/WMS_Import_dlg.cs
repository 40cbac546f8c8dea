/*
 * Collects the choices for a WMS import and turns them into a WMS_SelectedParams. Connect reads a
 * server's capabilities into _capabilities and fills the layer and CRS lists from them. Picking a
 * layer shows its styles, and a committed style is stored on that WMSLayer. Import checks the
 * choices and sets _range from a range selector. It then runs the subclass's NewImporter or, when
 * clipping to a boundary, inAreaImporter after Init. SelectedParams reads _capabilities and
 * _range, so it needs a connect and a range selection first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using GIS.CRC;
using Library;
using Library.UserInput;
using static Library.Knowledge;

namespace WMS.Dialogs
{
    /// <summary>
    /// WMS import: a server from the list or typed, the layers (each with its style) and the CRS
    /// its capabilities offer, the range (the visible area or a picked rectangle, clipped to a
    /// boundary curve when asked) and the image width; the height follows the range. Import gets
    /// and inserts the map and closes the dialog; after a failure, which the importer reports, the
    /// dialog stays open.
    /// The CAD side gives the range selectors, the zoomer, the in-area importer and NewImporter.
    /// </summary>
    public abstract class WMS_Import_dlg : Form
    {
        protected ITextProvider _txts;
        protected IAreaSelector visibleRangeSelector;
        protected IAreaSelector userRangeSelector;
        protected IZoomer zoomer;
        protected WMS_Importer inAreaImporter;
        protected ICRCConverter cRCConverter;
        protected string MapsLocalization { get; }

        Projections _projections;
        /// <summary>
        /// When not null, the only CRS that crs_combo offers.
        /// </summary>
        ProjectionInfo _fixedProjection;
        /// <summary>
        /// Replaced by connect before reading, so it is replaced even when the read fails.
        /// </summary>
        WMSCapabilities _capabilities;
        /// <summary>
        /// The range last selected by import, read by SelectedParams.
        /// </summary>
        BBox _range;

        ComboBox server_combo = new ComboBox { Name = "server_combo" };
        Button connect_button = new Button { Name = "connect_button" };
        CheckedListBox layers_list = new CheckedListBox { Name = "layers_list", DisplayMember = "Title", CheckOnClick = true };
        ComboBox style_combo = new ComboBox { Name = "style_combo", DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox crs_combo = new ComboBox { Name = "crs_combo", DropDownStyle = ComboBoxStyle.DropDownList };
        GroupBox range_group = new GroupBox { Name = "range_group" };
        RadioButton visible_radio = new RadioButton { Name = "visible_radio", Checked = true };
        RadioButton user_radio = new RadioButton { Name = "user_radio" };
        CheckBox boundary_check = new CheckBox { Name = "boundary_check" };
        /// <summary>
        /// Image width in pixels, from 1 to 8192; SelectedParams derives the height.
        /// </summary>
        NumericUpDown width_num = new NumericUpDown { Name = "width_num", Minimum = 1, Maximum = 8192, Value = 1024 };
        Button import_button = new Button { Name = "import_button" };
        Button cancel_button = new Button { Name = "cancel_button", DialogResult = DialogResult.Cancel };

        protected WMS_Import_dlg(ITextProvider texts, GisServers servers, string mapsPath, Projections projections, ProjectionInfo fixedProjection)
        {
            _txts = texts;
            MapsLocalization = mapsPath;
            _projections = projections;
            _fixedProjection = fixedProjection;

            Text = _txts.get("IDS_WMS_Import_Header");
            ClientSize = new System.Drawing.Size(440, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            add(this, new Label(), "IDS_WMS_Server_Label", 10, 13, 80);
            add(this, server_combo, null, 95, 10, 250);
            add(this, connect_button, "IDS_WMS_Connect_Button", 350, 9, 80);
            add(this, new Label(), "IDS_WMS_Layers_Label", 10, 43, 80);
            add(this, layers_list, null, 95, 40, 250, 120);
            add(this, new Label(), "IDS_WMS_Style_Label", 10, 173, 80);
            add(this, style_combo, null, 95, 170, 250);
            add(this, new Label(), "IDS_Import_CRC_Group", 10, 203, 80);
            add(this, crs_combo, null, 95, 200, 250);
            add(this, range_group, "IDS_WMS_Range_Group", 10, 230, 420, 98);
            add(range_group, visible_radio, "IDS_WMS_Range_Visible", 10, 20, 400);
            add(range_group, user_radio, "IDS_WMS_Range_User", 10, 45, 400);
            add(range_group, boundary_check, "IDS_WMS_Range_Boundary", 10, 70, 400);
            add(this, new Label(), "IDS_WMS_Width_Label", 10, 341, 150);
            add(this, width_num, null, 165, 338, 80);
            add(this, import_button, "IDS_Import_Import_Button", 260, 368, 80);
            add(this, cancel_button, "IDS_Cancel_Button_Label", 350, 368, 80);
            CancelButton = cancel_button;

            server_combo.Items.AddRange(servers.ToArray());
            if (servers.Count > 0)
                server_combo.SelectedIndex = 0;
            connect_button.Click += connect;
            layers_list.SelectedIndexChanged += showStyles;
            // The style is stored on the layer object itself, so it is kept when another layer is
            // shown, and both showStyles and SelectedParams read it back.
            style_combo.SelectionChangeCommitted += (s, e) => ((WMSLayer)layers_list.SelectedItem).Style = (string)style_combo.SelectedItem;
            import_button.Click += import;
        }

        void add(Control parent, Control c, string textId, int x, int y, int w, int h = 23)
        {
            c.SetBounds(x, y, w, h);
            if (textId != null)
                c.Text = _txts.get(textId);
            parent.Controls.Add(c);
        }

        /// <summary>
        /// The text used to compare CRS: a projection whose AuthorityCode is 2180 gives
        /// "EPSG:2180".
        /// </summary>
        static string epsg(ProjectionInfo p) => "EPSG:" + p.AuthorityCode;

        /// <summary>
        /// Reads the typed or chosen server's capabilities into the layer and CRS lists. Only the
        /// CRS the program knows are offered, and only the drawing's own when it has one.
        /// </summary>
        void connect(object sender, EventArgs e)
        {
            // Both lists are cleared first, so a failed connect leaves them empty.
            layers_list.Items.Clear();
            crs_combo.Items.Clear();
            _capabilities = new WMSCapabilities { Server = new WMSServer(server_combo.Text.Trim()), Version = new WMS_Ver1_3_0() };
            try
            {
                _capabilities.Read();
            }
            catch (SystemException ex)
            {
                Print(_txts.get("IDS_falied_to_connect") + " " + ex.Message);
                return;
            }
            layers_list.Items.AddRange(_capabilities.Layers.ToArray());
            // A CRS of the capabilities stays only if a known projection has the same EPSG text
            // and, with a fixed projection, only if it is that one. For example, with the drawing
            // in EPSG:2180 and a server offering EPSG:4326 and EPSG:2180, only EPSG:2180 is
            // listed.
            crs_combo.Items.AddRange(_capabilities.CRS.Where(c => _projections.Any(p => epsg(p) == c) && (_fixedProjection == null || epsg(_fixedProjection) == c)).ToArray());
            if (crs_combo.Items.Count > 0)
                crs_combo.SelectedIndex = 0;
        }

        void showStyles(object sender, EventArgs e)
        {
            style_combo.Items.Clear();
            // With no layer selected, the style list stays empty.
            if (!(layers_list.SelectedItem is WMSLayer layer))
                return;
            // An empty entry lets the layer's style be set to the empty string.
            style_combo.Items.Add("");
            style_combo.Items.AddRange(layer.Styles.ToArray());
            style_combo.SelectedItem = layer.Style;
        }

        void import(object sender, EventArgs e)
        {
            // Only checked layers count, not the highlighted one.
            if (layers_list.CheckedItems.Count == 0 || crs_combo.SelectedItem == null)
            {
                Print(_txts.get("IDS_WMS_NoLayerOrCRS"));
                return;
            }
            _range = (user_radio.Checked ? userRangeSelector : visibleRangeSelector).Select();
            // A null range stops the import with the dialog still open.
            if (_range == null)
                return;
            // NewImporter is called even when the boundary option then replaces its importer with
            // inAreaImporter.
            WMS_Importer importer = NewImporter();
            if (boundary_check.Checked)
            {
                importer = inAreaImporter;
                // The in-area importer gets the dialog's parameters and the maps folder before it
                // runs.
                importer.Init(SelectedParams(), MapsLocalization);
            }
            importer.Evaluate();
            // Any status other than OK keeps the dialog open and skips the zoom.
            if (importer.Result != Status.OK)
                return;
            zoomer.Zoom(_range);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The parameters chosen in the dialog, with the range last selected; the image keeps the
        /// range's proportions, so the map is not stretched.
        /// </summary>
        public WMS_SelectedParams SelectedParams()
        {
            // Layers come in checked order, and Styles is built from the same array, so the nth
            // style belongs to the nth layer.
            WMSLayer[] layers = layers_list.CheckedItems.Cast<WMSLayer>().ToArray();
            // Height is width × range height ÷ range width, rounded: a width of 1024 and a range
            // 500 wide and 300 high give 614.4, so 614.
            int width = (int)width_num.Value;
            // The CRS is the known projection whose EPSG text matches the chosen item; connect
            // lists only such items, so the lookup finds one.
            return new WMS_SelectedParams
            {
                Capabilities = _capabilities,
                Layers = new WMSLayers(layers),
                Styles = new WMSStyles(layers.Select(l => l.Style).ToArray()),
                CRS = new WMSEPSG_fixed(_capabilities.Version, _projections.First(p => epsg(p) == (string)crs_combo.SelectedItem)),
                Range = _range,
                Image = new WMSPng(width, (int)Math.Round(width * _range.Height / _range.Width))
            };
        }

        /// <summary>
        /// Reports connection errors and missing choices to the user.
        /// </summary>
        protected abstract void Print(string msg);

        /// <summary>
        /// Gives the importer used when the boundary option is off.
        /// </summary>
        protected abstract WMS_Importer NewImporter();
    }
}
