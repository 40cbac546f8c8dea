/*
 * The button keeps the chosen projection in Selected and keeps its caption in step through show.
 * Each click builds a new modal dialog whose drop-down Projections fills with the current choice.
 * Only OK writes the dialog's pick back; the using block disposes the dialog and its controls
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Projections;
using Library;

namespace GIS.CRC
{
    /// <summary>
    /// A button showing the chosen coordinate system; pressed, it lets the user choose one of the
    /// projections in a small dialog. A fixed projection (the drawing's) is chosen from the start
    /// and cannot be changed.
    /// </summary>
    public class CRCSelector_ByDlg : Button
    {
        ITextProvider _txts;
        Projections _projections;
        string _buttonText;

        public CRCSelector_ByDlg(ITextProvider txts, Projections projections, ProjectionInfo fixedProjection, string buttonText)
        {
            _txts = txts;
            _projections = projections;
            _buttonText = buttonText;
            Name = "crs_button";
            // With a fixed projection the button is disabled, so no user click reaches OnClick and
            // the fixed choice stays.
            Enabled = fixedProjection == null;
            show(fixedProjection);
        }

        public ProjectionInfo Selected { get; private set; }

        /// <summary>
        /// Null shows the caption given to the constructor; otherwise a projection with code 3857
        /// reads "EPSG:3857 " followed by its Name.
        /// </summary>
        void show(ProjectionInfo projection)
        {
            Selected = projection;
            Text = projection == null ? _buttonText : "EPSG:" + projection.AuthorityCode + " " + projection.Name;
        }

        protected override void OnClick(EventArgs e)
        {
            // base.OnClick raises Click first, so Click handlers still see the old Selected before
            // the dialog opens.
            base.OnClick(e);
            using (Form dlg = new Form { Text = _txts.get("IDS_Import_CRC_Group"), ClientSize = new Size(300, 75), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                ComboBox list = new ComboBox { Name = "crs_combo", DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(10, 10, 280, 23) };
                Button ok = new Button { Name = "ok_button", Text = _txts.get("IDS_CRC_OK_Button"), DialogResult = DialogResult.OK, Bounds = new Rectangle(120, 42, 80, 23) };
                Button cancel = new Button { Name = "cancel_button", Text = _txts.get("IDS_Cancel_Button_Label"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(210, 42, 80, 23) };
                dlg.Controls.AddRange(new Control[] { list, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // Filling the list before ShowDialog lets it open on the current projection.
                _projections.Fill(list, Selected);
                // FindForm makes the form holding the button the owner, which CenterParent centres
                // on; Cancel or closing the dialog leaves Selected as it was.
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                    show(_projections.Selected(list));
            }
        }
    }
}
