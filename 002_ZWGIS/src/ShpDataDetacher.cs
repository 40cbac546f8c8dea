/*
 * Removes shapefile data from drawing objects by writing back the XData groups with only their
 * application name. The per-object overload reads the ZWGIS group to find each table name. The
 * collection overload applies it to every id and reports a failing status.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZWGIS;

public class ShpDataDetacher
{
    public static ErrorStatus Run(ObjectId id, string tableName, Transaction tr)
    {
        var dbObject = tr.GetObject(id, OpenMode.ForWrite);
        if (dbObject == null)
        {
            return (ErrorStatus)20;
        }

        // The ZWGIS group is written first, then the table's own group, each holding nothing but
        // its application name.
        dbObject.XData = ZWGisData.asResBuf(DxfCode.ExtendedDataRegAppName, "ZWGIS");
        dbObject.XData = ZWGisData.asResBuf(DxfCode.ExtendedDataRegAppName, tableName);
        return ErrorStatus.OK;
    }

    public ErrorStatus Run(ObjectId id, Transaction tr)
    {
        var r = XData.Get(id, "ZWGIS", tr);
        if (r == null)
        {
            return (ErrorStatus)124;
        }

        var ren = r.GetEnumerator();
        // The first MoveNext lands on the application-name entry, which the loop then skips.
        ren.MoveNext();
        while (ren.MoveNext())
        {
            var val = ren.Current.Value.ToString();
            val = val.Replace("#", "");
            // Every '#' is stripped, so "#roads" detaches table "roads". The per-table status is
            // not kept, and this overload returns OK once the ZWGIS group is found.
            Run(id, val, tr);
        }

        return ErrorStatus.OK;
    }

    public ErrorStatus Run(ObjectIdCollection ids, Transaction tr)
    {
        // A null or empty collection counts as success.
        if (ids == null)
        {
            return ErrorStatus.OK;
        }

        if (ids.Count == 0)
        {
            return ErrorStatus.OK;
        }

        var status = ErrorStatus.OK;
        foreach (ObjectId id in ids)
        {
            var result = Run(id, tr);
            if (result != ErrorStatus.OK)
            {
                // A later failure overwrites an earlier one, so the last non-OK status wins. For
                // example, OK, S1, OK, S2 returns S2.
                status = result;
            }
        }

        return status;
    }
}
