/*
 * Sets the table selector dialog's title from localized text. It also sets the captions of three
 * child controls, which are looked up by name in Controls.
 */
using System.Windows.Forms;
using System.Resources;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;

namespace ZWGIS
{
    public class ZwShp_Table_Selector_dlg : Gis_Table_Selector_dlg
    {

        protected override void initLabels()
        {
            this.Text = ZWGis_Text.Get("IDS_SelectTable_dlg_Header");

            // The string indexer returns null when no direct child has that name, so a renamed
            // control throws NullReferenceException here.
            Controls["table_label"].Text = ZWGis_Text.Get("IDS_TableSelectorDlg_SelectTable_Label");
            Controls["cancel_btn"].Text = ZWGis_Text.Get("IDS_TableSelectorDlg_Cancel_Button");
            Controls["OK_button"].Text =  ZWGis_Text.Get("IDS_TableSelectorDlg_OK_Button");
        }

    }
}
