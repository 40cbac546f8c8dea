/*
 * Labeling dialog override that sets the window title and button captions from localized text. It
 * then passes the embedded options control to InitLabels for its captions.
 */
using GIS;

namespace ZWGIS
{
    class ZWShp_Import_Labeling_dlg : SHP_Import_Labeling_dlg
    {
        public override void initLabels()
        {
            this.Text = ZWGis_Text.Get("IDS_Labeling_Header");
            OK_btn.Text = ZWGis_Text.Get("IDS_Labeling_Options_OK");
            cancel_btn.Text = ZWGis_Text.Get("IDS_Cancel_Button_Label");
            _labeling_ctrl.InitLabels();
        }
    }
}
