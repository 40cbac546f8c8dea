/*
 * Attaches one shapefile record to a drawing object as extended data, in two groups. One group,
 * under ZWGIS, names the table with a leading '#'. The other, under the table's own name, holds
 * column names in brackets, each followed by its value. The table is created first if ShpTables
 * does not list it yet.
 */
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZWGIS;

public class ShpDataAppender
{
    private ObjectId id;
    private Transaction tr;

    public ShpDataAppender(ObjectId id, Transaction tr)
    {
        this.id = id;
        this.tr = tr;
    }

    public ShpDataAppender(Entity entity, Transaction tr)
    {
        id = entity.Id;
        this.tr = tr;
    }

    public ErrorStatus AppendData(string tableName, DataColumnCollection columns, object[] values)
    {
        var tables = new ShpTables();

        if (!tables.Names.Contains(tableName))
        {
            ShpTableCreator.Create(tableName, columns);
        }

        var rb = ZWGisData.asResBuf(DxfCode.ExtendedDataRegAppName, "ZWGIS");
        rb.Add(formatTableName(tableName));
        XData.Save(id, rb, "ZWGIS", tr);

        var rb2 = ZWGisData.asResBuf(DxfCode.ExtendedDataRegAppName, tableName);
        for (var i = 0; i < columns.Count; i++)
        {
            rb2.Add(formatColumn(columns[i]));
            // values[i] is paired with columns[i], so values needs at least as many entries as
            // there are columns. For example, columns A and B with values 1 and 2 give [A], 1,
            // [B], 2.
            rb2.Add(ZWGisData.asTypedValue(values[i]));
        }

        XData.Save(id, rb2, tableName, tr);
        return ErrorStatus.OK;
    }

    private TypedValue formatColumn(DataColumn dataColumn)
    {
        return ZWGisData.asTypedValue("[" + dataColumn + "]");
    }

    private TypedValue formatTableName(string tableName)
    {
        return ZWGisData.asTypedValue("#" + tableName);
    }
}
