/*
 * Supplies a preset SHP import configuration. The constructor overwrites the inherited settings
 * with fixed values: labels drawn with wipeouts in the active text style, no hatch fill, and
 * entities sent to layer "0" with random colours.
 */
using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using GIS;

namespace ZWGIS
{
    public class SHP_Import_Default_options : SHP_Import_options
    {

        public SHP_Import_Default_options() : base()
        {
            SelectedPath = "";
            DrawLabels = true;
            FillByHatches = false;
            // The layer and label option objects are created before their members are set, since
            // each assignment below dereferences them.
            LayerOptions = new SHP_Import_LayerOptions();
            LayerOptions.Layer = "0";
            LayerOptions.RandomColors = true;
            LayerOptions.Mode = SHP_Import_LayerOptions.LayeringMode.ZwLayer;
            Labeling = new Label_options();
            Labeling.Attachment = (int)AttachmentPoint.MiddleCenter;
            Labeling.TextHeight = 0.0025;
            Labeling.StyleName = TextStyles.Active;
            Labeling.Wipeout = true;
            Labeling.Linear = new DefaultLinear_Label_options();
            Hatching = new Hatch_Options();
        }
    }
}
