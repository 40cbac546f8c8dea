/*
 * Adapts the shared WMS import dialog to the CAD drawing. The constructor swaps in CAD-based area
 * selectors, zoom, an in-area importer and a drawing projection converter. Messages go to the CAD
 * command line, and NewImporter builds a ZWWMS_Importer from the dialog's current parameters and
 * maps folder.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;

using DotSpatial.Projections;

using GIS;

using Library;
using WMS;
using WMS.Dialogs;
using PROJ = DotSpatial.Projections;

namespace ZWGIS.WMS
{
    public class ZWWMS_Import_Form : WMS_Import_dlg
    {

        private IContainer components;
        public ZWWMS_Import_Form(ITextProvider texts, GisServers servers, string mapsPath, Projections projections, ProjectionInfo fixedProjection) : base(texts, servers, mapsPath, projections, fixedProjection)
        {
            visibleRangeSelector = new VisibleAreaSelect();
            userRangeSelector = new ByUserAreaSelect(_txts.get("IDS_AreaSelector_Prompt1"), _txts.get("IDS_AreaSelector_Prompt2"));
            zoomer = new ByZWCommandZoom();
            // Serves imports limited to a user-picked boundary, to which ZWWMS_ImporterInArea
            // clips the raster.
            inAreaImporter = new ZWWMS_ImporterInArea();
            cRCConverter = new DrawingProjectionConverter();
        }

        protected override void Print(string msg)
        {
            ZWPrinter.NewLine();
            ZWPrinter.Print(msg);
        }

        protected void Print(ErrorStatus es)
        {
            string msg = "";
            // Only these two status values get a text; any other status prints an empty message.
            if ((int)es == 656) msg = _txts.get("IDS_falied_to_connect");
            if ((int)es == 380) msg = _txts.get("IDS_falied_to_download_map");
            // Print(msg) also starts a new line, so a blank line comes before the message.
            ZWPrinter.NewLine();
            Print(msg);
        }

        /// <summary>
        /// Parameters are read from the dialog each time an importer is built.
        /// </summary>
        protected override global::WMS.WMS_Importer NewImporter() => new ZWWMS_Importer(SelectedParams(), MapsLocalization);


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "ZWWMS_Import_Form";
        }

        #endregion
    }

}
