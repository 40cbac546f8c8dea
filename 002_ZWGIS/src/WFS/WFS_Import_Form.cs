using System;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS;
using GIS.CRC;
using Library;
using Library.UserInput;
using Point = NetTopologySuite.Geometries.Point;

namespace WFS
{
    /// <summary>
    /// WFS import: a server from the list or typed, one of the feature types it offers, the range
    /// (the visible area or a picked rectangle), the coordinate system and the axis order. Import
    /// downloads the features inside the range, hands the GML file to Import, zooms to the range
    /// and closes the dialog; after a failure, which is printed, the dialog stays open.
    /// The CAD side gives the range selectors, the zoomer, the CRS selector, the model and Import.
    /// </summary>
    public abstract class WFS_Import_Form : Form
    {
        protected ITextProvider _txts;
        protected IAreaSelector visibleRangeSelector;
        protected IAreaSelector userRangeSelector;
        protected IZoomer zoomer;
        protected ICRCConverter cRCConverter;
        protected CRCSelector_ByDlg CRCSelector;
        protected WFS_Import_Model model;

        ComboBox server_combo = new ComboBox { Name = "server_combo" };
        Button connect_button = new Button { Name = "connect_button" };
        ComboBox type_combo = new ComboBox { Name = "type_combo", DropDownStyle = ComboBoxStyle.DropDownList };
        GroupBox range_group = new GroupBox { Name = "range_group" };
        RadioButton visible_radio = new RadioButton { Name = "visible_radio", Checked = true };
        RadioButton user_radio = new RadioButton { Name = "user_radio" };
        CheckBox inverted_check = new CheckBox { Name = "inverted_check", Checked = true };
        Button import_button = new Button { Name = "import_button" };
        Button cancel_button = new Button { Name = "cancel_button", DialogResult = DialogResult.Cancel };

        protected WFS_Import_Form(ITextProvider txts, GisServers servers, Projections projections, ProjectionInfo fixedProjection)
        {
            _txts = txts;
            InitModel();

            Text = _txts.get("IDS_WFS_Import_Header");
            ClientSize = new System.Drawing.Size(440, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            add(this, new Label(), "IDS_WFS_Server_Label", 10, 13, 80);
            add(this, server_combo, null, 95, 10, 250);
            add(this, connect_button, "IDS_WFS_Connect_Button", 350, 9, 80);
            add(this, new Label(), "IDS_WFS_FeatureType_Label", 10, 43, 80);
            add(this, type_combo, null, 95, 40, 250);
            add(this, new Label(), "IDS_Import_CRC_Group", 10, 73, 80);
            add(this, range_group, "IDS_WFS_Range_Group", 10, 100, 420, 73);
            add(range_group, visible_radio, "IDS_WFS_Range_Visible", 10, 20, 400);
            add(range_group, user_radio, "IDS_WFS_Range_User", 10, 45, 400);
            add(this, inverted_check, "IDS_WFS_Inverted_Check", 10, 183, 420);
            add(this, import_button, "IDS_Import_Import_Button", 260, 218, 80);
            add(this, cancel_button, "IDS_Cancel_Button_Label", 350, 218, 80);
            CancelButton = cancel_button;

            server_combo.Items.AddRange(servers.ToArray());
            if (servers.Count > 0)
                server_combo.SelectedIndex = 0;
            connect_button.Click += connect;
            import_button.Click += import;
        }

        /// <summary>
        /// The CRS selector is given after this dialog's constructor, so it is placed here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            add(this, CRCSelector, null, 95, 70, 250);
            base.OnLoad(e);
        }

        void add(Control parent, Control c, string textId, int x, int y, int w, int h = 23)
        {
            c.SetBounds(x, y, w, h);
            if (textId != null)
                c.Text = _txts.get(textId);
            parent.Controls.Add(c);
        }

        /// <summary>
        /// The axis order chosen: the server gives Y (northing) first.
        /// </summary>
        protected bool Inverted => inverted_check.Checked;

        void connect(object sender, EventArgs e)
        {
            type_combo.Items.Clear();
            model.Server = server_combo.Text.Trim();
            try
            {
                type_combo.Items.AddRange(model.FeatureTypes().ToArray());
            }
            catch (SystemException ex)
            {
                Print(_txts.get("IDS_falied_to_connect") + " " + ex.Message);
                return;
            }
            if (type_combo.Items.Count > 0)
                type_combo.SelectedIndex = 0;
        }

        void import(object sender, EventArgs e)
        {
            if (type_combo.SelectedItem == null || CRCSelector.Selected == null)
            {
                Print(_txts.get("IDS_WFS_NoTypeOrCRS"));
                return;
            }
            BBox range = (user_radio.Checked ? userRangeSelector : visibleRangeSelector).Select();
            if (range == null)
                return;
            model.FeatureType = (string)type_combo.SelectedItem;
            model.Area = new WFS_Area(new Point(range.Min.X, range.Min.Y), new Point(range.Max.X, range.Max.Y), CRCSelector.Selected);
            model.Inverted = Inverted;
            string path;
            try
            {
                path = model.Download();
            }
            catch (SystemException ex)
            {
                Print(_txts.get("IDS_WFS_failed_to_download") + " " + ex.Message);
                return;
            }
            Import(path);
            zoomer.Zoom(range);
            DialogResult = DialogResult.OK;
        }

        protected abstract void InitModel();

        protected abstract void Print(string msg);

        protected abstract void Import(string path);
    }
}
