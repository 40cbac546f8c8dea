using System.Windows.Forms;
using Library;
using OSM.MapService;

namespace OSM
{
    /// <summary>
    /// Shows the map link and lets the user edit it; OK turns the link into map params. No browser
    /// engine runs here, so the user data folder is not used.
    /// </summary>
    public class OSM_NanoBrowser : Form
    {
        readonly TextBox _link = new TextBox { Left = 12, Top = 32, Width = 560 };

        public OSM_NanoBrowser(string userDataFolder, ITextProvider texts, string link)
        {
            Text = texts.get("IDS_NanoBrowser_Header");
            ClientSize = new System.Drawing.Size(584, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            _link.Text = link;
            var ok = new Button { Text = texts.get("IDS_NanoBrowser_OK_Button"), DialogResult = DialogResult.OK, Left = 416, Top = 64 };
            var cancel = new Button { Text = texts.get("IDS_NanoBrowser_Cancel_Button"), DialogResult = DialogResult.Cancel, Left = 497, Top = 64 };
            Controls.Add(new Label { Text = texts.get("IDS_NanoBrowser_Link_Label"), Left = 12, Top = 12, AutoSize = true });
            Controls.AddRange(new Control[] { _link, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void AskForParams() => ZwSoft.ZwCAD.ApplicationServices.Application.ShowModalDialog(this);

        public string View => _link.Text;

        public OSM_Params SelectedParams() => DialogResult == DialogResult.OK ? LinkFactory.Params(View) : new OSM_Params_Null();
    }
}
