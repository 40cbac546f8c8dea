using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// The host's entry for ZWGIS.
    /// </summary>
    public class Gis_Plugin : IExtensionApplication
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }
    }
}
