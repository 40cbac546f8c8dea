/*
 * Load and unload hooks the host calls for the plug-in; both are empty, so loading does no setup.
 */
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZW_OSM
{
    public class PlugInApplication : IExtensionApplication
    {
        public void Initialize()
        {
        }
        public void Terminate()
        {
        }
    }
}
