/*
 * Extension method that fills the labeling options control with localized text. Captions for its
 * labels, check boxes and linear group come from ZWGis_Text. The position list then receives three
 * entries, in the order middle, start, end.
 */
using System.Windows.Forms;

using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using GIS;

namespace ZWGIS
{
    public static class ZWLabeling_options_ctrl
    {
        public static void InitLabels(this Labeling_options_ctrl ctrl)
        {
            ctrl.justify_label.Text=ZWGis_Text.Get("IDS_TextJustify_Label");
            ctrl._height_label.Text = ZWGis_Text.Get("IDS_Labeling_TextHeight_Label");
            ctrl.style_label.Text = ZWGis_Text.Get("IDS_Labeling_Styles_Label");
            ctrl.linear_group.Text = ZWGis_Text.Get("IDS_Linear_Group");
            ctrl.paralellLabel_check.Text = ZWGis_Text.Get("IDS_Linear_Parallel_Label");
            ctrl.position_label.Text = ZWGis_Text.Get("IDS_Linear_Position_Label");
            ctrl.multilabel_check.Text = ZWGis_Text.Get("IDS_Linear_Multilabel_Label");
            ctrl.wipeout_check.Text= ZWGis_Text.Get("IDS_Labeling_Wipeout_Label");

            // Items are appended without clearing, so calling this twice duplicates them. The list
            // index follows this order: 0 middle, 1 start, 2 end.
            ctrl.label_position_list.Items.Add(ZWGis_Text.Get("IDS_Labeling_Position_Middle"));
            ctrl.label_position_list.Items.Add(ZWGis_Text.Get("IDS_Labeling_Position_Start"));
            ctrl.label_position_list.Items.Add(ZWGis_Text.Get("IDS_Labeling_Position_End"));
        }

    }
}
