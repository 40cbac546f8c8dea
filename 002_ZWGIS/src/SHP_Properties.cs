/*
 * Property grid subclass whose value-change handler prints the event arguments' text through
 * ZWPrinter.
 */
using System.Windows.Forms;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;


namespace ZWGIS
{
    public class Shp_Properties : PropertyGrid
    {
        void OnValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ZWPrinter.Print(e.ToString());
        }
    }
}
