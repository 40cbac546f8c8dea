/*
 * Subscribes to the implied-selection event of the active document and, unless GisPanel_mem is
 * disabled, passes the current selection to GisPanel. The created and destroyed handlers attach
 * and detach the same handler on whichever document is active at that moment.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

internal class SelectionReactor
{
    internal static void OnDocumentCreated()
    {
        Application.DocumentManager.MdiActiveDocument.ImpliedSelectionChanged += OnSelectionChanged;
    }

    internal static void OnDocumentDestroyed()
    {
        try
        {
            // With no active document left, there is nothing to unsubscribe from.
            if (Application.DocumentManager.MdiActiveDocument == null)
            {
                return;
            }

            Application.DocumentManager.MdiActiveDocument.ImpliedSelectionChanged -= OnSelectionChanged;
        }
        catch (Exception e)
        {
            // A failure while detaching is printed and not rethrown, so document teardown carries
            // on.
            ZWPrinter.Print(e);
        }
    }

    private static void OnSelectionChanged(object sender, EventArgs e)
    {
        if (GisPanel_mem.IsDisabled)
        {
            return;
        }

        GisPanel.OnObjectSelected(GetSelected());
    }

    private static ObjectIdCollection GetSelected()
    {
        return SSGet.GetActive();
    }
}
