/*
 * The host version of the hatch options dialog. It supplies ZWColorSelector for colors, the
 * ZWLibrary printer, the captions and the pattern names from Hatches.
 */
using System.Windows.Forms;

using ZWLibrary;
using GIS;

namespace ZWGIS
{
	class ZWHatch_Advanced_dlg : Hatch_Advanced_dlg
	{
		protected override ColorSelector newColorSelector()
		{
			return new ZWColorSelector();
		}

		protected override void Print(string msg)
		{
			ZWPrinter.Print(msg);
		}

		protected override void initLabels()
		{
			// Base captions are set first, then the dialog title, labels and buttons are replaced
			// with ZWGis_Text entries.
			base.initLabels();
			Text = ZWGis_Text.Get("IDS_Hatch_Advanced");
			pattern_label.Text = ZWGis_Text.Get("IDS_Hatch_Pattern_Label");
			scale_label.Text = ZWGis_Text.Get("IDS_Hatch_Scale_Label");
			transparency_label.Text = ZWGis_Text.Get("IDS_Hatch_Transparency_Label");
			color_label.Text = ZWGis_Text.Get("IDS_Hatch_Color_Label");
			OK_button.Text = ZWGis_Text.Get("IDS_Hatch_OK_Button");
			cancel_button.Text = ZWGis_Text.Get("IDS_Hatch_Cancel_Button");
		}

		protected override void initHatchesList()
		{
			// Names are appended, so any items already in the list stay ahead of them.
			foreach (string name in Hatches.Names)
			{
				pattern_list.Items.Add(name);
			}
		}
	}
}
