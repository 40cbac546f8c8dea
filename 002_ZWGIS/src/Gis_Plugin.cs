using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;

namespace ZWGIS
{
    /// <summary>
    /// The host's entry for ZWGIS.
    /// </summary>
    public class Gis_Plugin : IExtensionApplication
    {
        /// <summary>
        /// Subscribes the selection reactor and shows the GIS palette with its SHP and GML tabs.
        /// </summary>
        public void Initialize()
        {
            Gis_Module.OnInitialize();
            Gis_Module._panel = new PaletteSet("GIS");
            ShpPanel.Initialize(null);
            GmlPanel.Initialize();
            Gis_Module._panel.StateChanged += GisPanel.OnPaletteClose;
            Gis_Module._panel.Visible = true;
        }

        public void Terminate()
        {
            Gis_Module.OnFinalize();
        }
    }
}
