/*
 * Specialises the shapefile import dialog for the CAD host. It passes ZWGis_Text as the text
 * source and sets captions on controls found by name. It also supplies the drawing's layer names,
 * its text styles and the attachment captions. Factory overrides create the host's own labeling
 * and hatch sub-dialogs. Messages go to the ZWLibrary printer.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GIS;

namespace ZWGIS
{
	public class ZWGis_Import_dlg : SHP_Import_dlg
	{
		public ZWGis_Import_dlg(GIS.Projections projections)
			: base(projections, new ZWGis_Text())
		{
		}

		/// <summary>
		/// base.initLabels is not called, so every caption the dialog shows must be set in this
		/// method.
		/// </summary>
		protected override void initLabels()
		{
			Text = _txts.get("IDS_SHP_Import_Header");
			setControlLabel("file_group", _txts.get("IDS_Import_File_Group"));
			setControlLabel("label_group", _txts.get("IDS_Import_Label_Group"));
			setControlLabel("label_group", "label_check", _txts.get("IDS_Import_Label_Check"));
			setControlLabel("label_group", "label_options", _txts.get("IDS_Import_Label_Options"));
			setControlLabel("polygon_group", _txts.get("IDS_Import_Polygon_Group"));
			setControlLabel("polygon_group", "fillByHatch_check", _txts.get("IDS_Import_PolygonByHatch_Check"));
			setControlLabel("polygon_group", "hatch_advanced_button", _txts.get("IDS_Import_Hatch_Advanced_Button"));
			setControlLabel("general_group", _txts.get("IDS_Import_General_Group"));
			setControlLabel("general_group", "layer_label", _txts.get("IDS_Import_Layer_Label"));
			setControlLabel("general_group", "useFieldValuesForLayer_check", _txts.get("IDS_Import_UseFieldsForLayer_Check"));
			setControlLabel("general_group", "aplyRandomColors_check", _txts.get("IDS_Import_UseLayerRandomColors_Check"));
			setControlLabel("OK_button", _txts.get("IDS_Import_Import_Button"));
			setControlLabel("cancel_button", _txts.get("IDS_Import_Cancel_Button"));
			setControlLabel("CRC_group", _txts.get("IDS_Import_CRC_Group"));
			setControlLabel("CRC_group", "sourceCRC", _txts.get("IDS_Import_CRC_Source_Label"));
			setControlLabel("CRC_group", "targetCRC", _txts.get("IDS_Import_CRC_Target_Label"));
		}

		protected override void Print(string msg)
		{
			ZWLibrary.ZWPrinter.Print(msg);
		}

		protected override void initLayers()
		{
			// The layer names are read from the drawing each time initLayers runs.
			setLayers(ZWLibrary.Layers.AllNames);
		}

		protected override List<string> Attachements
		{
			get
			{
				// A new list is built on every access. It holds nine captions in row order, top to
				// bottom and left to right within each row, the same order the label options
				// dialog uses.
				return new List<string> 
				{
					_txts.get("IDS_TopLeft"),
						_txts.get("IDS_TopCenter"),
						_txts.get("IDS_TopRight"),
						_txts.get("IDS_MiddleLeft"),
						_txts.get("IDS_MiddleCenter"),
						_txts.get("IDS_MiddleRight"),
						_txts.get("IDS_BottomLeft"),
						_txts.get("IDS_BottomCenter"),
						_txts.get("IDS_BottomRight")
				};
			}
		}

		protected override List<string> TextStyles
		{
			get
			{
				// The style names come from the current drawing when the property is read.
				return ZWLibrary.TextStyles.Names;
			}
		}

		protected override SHP_Import_Labeling_dlg newlabelingDlg()
		{
			// Returns the host version of the labeling dialog.
			return new ZWShp_Import_Labeling_dlg();
		}

		protected override Hatch_Advanced_dlg newHatchOptionsSelector()
		{
			// Returns the host hatch dialog, which fills its pattern list from Hatches.Names and
			// picks colors with ZWColorSelector.
			return new ZWHatch_Advanced_dlg();
		}
	}
}
