/*
 * A WinForms tab whose property grid shows the merged shapefile data of the selection, grouped by
 * table. It writes an edited value back to the selected shapefile entities. Display keeps the
 * grouping in a field, so that OnValueChanged updates the same ids that were shown.
 */
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

public partial class Shp_tab : UserControl
{
    public Shp_tab()
    {
        InitializeComponent();
    }

    private ShpEntitiesByTableName _gisEntities;

    internal void Display(ObjectIdCollection items, Transaction tr)
    {
        // A null selection, an empty one, or one with no shapefile entities all clear the grid.
        if (items == null)
        {
            gisEntity_properties.SelectedObject = null;
            return;
        }

        if (items.Count == 0)
        {
            gisEntity_properties.SelectedObject = null;
            return;
        }

        // Replaced only when there are items, so after a null or empty display the field still
        // holds the previous grouping.
        _gisEntities = new ShpEntitiesByTableName(items, tr);
        if (_gisEntities.Count == 0)
        {
            gisEntity_properties.SelectedObject = null;
            return;
        }


        var v = new ShpEntity_View(_gisEntities);
        gisEntity_properties.SelectedObject = v;
    }

    private void OnValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        var o = e.ChangedItem.Value;

        // A null value is ignored, so a field cannot be set to null from the grid.
        if (o == null)
        {
            return;
        }

        // The document is locked around the update, because the change arrives from a palette
        // event rather than a command.
        var doc = new DocLocker();
        doc.Lock();
        var value = o.ToString();
        // The grid row label serves as the field name and the value is passed as text. For
        // example, entering 5 for NAME writes "5" to every grouped id.
        var update = new ShpEntity_Modificator(_gisEntities.Ids, e.ChangedItem.Label, value);
        update.Evaluate();
        doc.Unlock();
    }
}
