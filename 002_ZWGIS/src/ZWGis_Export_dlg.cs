/*
 * Adapts the shared GIS export wizard to the CAD host by supplying captions, the drawing's layer
 * names and the entity selection behind each option. Picking entities, running a query or choosing
 * a layer each replaces the public Selected collection, which nothingSelected checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using GIS;
using System.Drawing;

namespace ZWGIS
{
	public class ZWGis_Export_dlg : Gis_Export_dlg
	{
		public ObjectIdCollection Selected = null;

		public ZWGis_Export_dlg(Gis_Export_options opts, Projections projections, Icon icon)
			: base(opts, projections,new ZWGis_Text(),icon)
		{
		}

		/// <summary>
		/// Passes null options, projections and icon to the base. Only the text source is supplied.
		/// </summary>
		public ZWGis_Export_dlg()
			: base(null, null,new ZWGis_Text(), null)
		{
		}

		protected override void initLabels()
		{
			// Base captions are set first, then the wizard buttons and selection options are
			// overwritten with ZWGis_Text entries.
			base.initLabels();
			exportWizard.HelpButtonText = _texts.get("IDS_Export_Help_Button");
			exportWizard.CancelButtonText = _texts.get("IDS_Export_Cancel_Button");
			exportWizard.BackButtonText = _texts.get("IDS_Export_Back_Button");
			exportWizard.NextButtonText = _texts.get("IDS_Export_Next_Button");
			exportWizard.FinishButtonText = _texts.get("IDS_Export_Finish_Button");
			selectEntites_btn.Text = _texts.get("IDS_Export_SelectEntities_Button");
			selectAdvanced_btn.Text = _texts.get("IDS_Export_Advanced_Button");
			selectAll.Text = _texts.get("IDS_Export_SelectAll_Option");
			selectOnLayer.Text = _texts.get("IDS_Export_Layer_Option");
			selectChoose.Text = _texts.get("IDS_Export_Chose_Option");
			selectAdvanced.Text = _texts.get("IDS_Export_Advanced_Option");
			export_type_label.Text = _texts.get("IDS_Export_Format_Label");
		}

		protected override List<string> Layers
		{
			get { return ZWLibrary.Layers.AllNames; }
		}

		public override void askForEntities()
		{
			// The dialog is hidden while the user picks in the drawing and shown again afterwards,
			// whatever the pick returned.
			Hide();
			Selected = SSGet.Select(ZWGis_Text.Get("IDS_Export_SelEntities_Prompt"));
			Show();
		}

		protected override void askForQuery()
		{
			Selected = Gis_Commands.QuerySelection();
		}

		protected override void selectByLayer(string layer)
		{
			Selected = SSGet.ByLayer(layer);
		}

		/// <summary>
		/// Both a null and an empty collection count as nothing selected.
		/// </summary>
		protected override bool nothingSelected()
		{
			if (Selected == null) { return true; }
			if (Selected.Count == 0) { return true; }
			return false;
		}
	}
}
