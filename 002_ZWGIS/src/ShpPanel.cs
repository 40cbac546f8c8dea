/*
 * Creates the SHP tab once, adds it to the shared GIS panel, and forwards selections to it. Both
 * calls do nothing until the panel, and then the tab, exist.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using License;
using ZWLibrary;

namespace ZWGIS;

public class ShpPanel
{
    private static Shp_tab _gisTab;

    public static void Initialize(ILicense license)
    {
        if (Gis_Module._panel == null)
        {
            return;
        }

        // This check makes repeated Initialize calls add only one tab.
        if (_gisTab == null)
        {
            _gisTab = new Shp_tab();
            Gis_Module._panel.Add(ZWGis_Text.Get("IDS_Gis_Panel_Header"), _gisTab);
        }
    }

    public static void Display(ObjectIdCollection items, Transaction tr)
    {
        if (_gisTab == null)
        {
            return;
        }

        _gisTab.Display(items, tr);
    }
}
