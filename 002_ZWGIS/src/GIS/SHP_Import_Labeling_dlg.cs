using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    /// <summary>
    /// The label options of the shapefile import; Options is shown when the dialog loads and only
    /// changed when it is closed with OK.
    /// </summary>
    public class SHP_Import_Labeling_dlg : Form
    {
        public Labeling_options_ctrl _labeling_ctrl = new Labeling_options_ctrl { Name = "_labeling_ctrl", Location = new Point(10, 10) };
        protected Button OK_btn = new Button { Name = "OK_btn", Location = new Point(200, 250), DialogResult = DialogResult.OK };
        protected Button cancel_btn = new Button { Name = "cancel_btn", Location = new Point(290, 250), DialogResult = DialogResult.Cancel };

        public SHP_Import_Labeling_dlg()
        {
            Controls.AddRange(new Control[] { _labeling_ctrl, OK_btn, cancel_btn });
            ClientSize = new Size(380, 285);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = OK_btn;
            CancelButton = cancel_btn;
            Load += (s, e) =>
            {
                initLabels();
                _labeling_ctrl.Options = Options;
            };
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK) Options = _labeling_ctrl.Options;
            };
        }

        public Label_options Options { get; set; }

        public virtual void initLabels()
        {
        }
    }
}
