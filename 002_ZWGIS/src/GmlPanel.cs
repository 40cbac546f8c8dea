/*
 * Creates the GML tab once, adds it to the shared GIS panel, and forwards selections to it. Both
 * calls do nothing until the panel, and then the tab, exist, so Initialize must run first.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

public class GmlPanel
{
    private static Gml_tab _gmlTab;

    public static void Initialize()
    {
        if (Gis_Module._panel == null)
        {
            return;
        }

        if (_gmlTab == null)
        {
            _gmlTab = new Gml_tab();
            Gis_Module._panel.Add(ZWGis_Text.Get("IDS_GML_Panel_Header"), _gmlTab);
        }
    }

    public static void Display(ObjectIdCollection items, Transaction tr)
    {
        if (_gmlTab == null)
        {
            return;
        }

        _gmlTab.Display(items, tr);
    }
}
