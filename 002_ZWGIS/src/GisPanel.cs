/*
 * Routes a selection change to the SHP and GML property tabs within one transaction on the active
 * document. It marks the panel disabled when its palette is hidden.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Windows;
using ZWGIS.GML;
using ZWGIS.SHP;

namespace ZWGIS;

public class GisPanel
{
    internal static void OnObjectSelected(ObjectIdCollection items)
    {
        using (var tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
        {
            // Each tab is cleared with null first and then shown only the part of the selection
            // that its selector's Filter keeps.
            ShpPanel.Display(null, tr);
            ShpPanel.Display(new Shp_Selector(items, tr).Filter(), tr);
            GmlPanel.Display(null, tr);
            GmlPanel.Display(new Gml_Selector(items, tr).Filter(), tr);
        }
    }

    internal static void OnPaletteClose(object sender, PaletteSetStateEventArgs e)
    {
        if (e.NewState == StateEventIndex.Hide)
        {
            // SelectionReactor checks this flag and stops forwarding selection changes while it is
            // set.
            GisPanel_mem.Disable();
        }
    }
}
