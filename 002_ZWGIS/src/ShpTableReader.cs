/*
 * Rebuilds a DataTable schema from the extended data stored under "ZWGIS#" plus the table name.
 * Read works under the caller's transaction and returns null when no record is stored. It walks
 * the record as name/definition pairs after the application name and decodes each definition back
 * into a column type and an optional default.
 */
using System;
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class ShpTableReader : ShpTable
    {
        public ShpTableReader(string tableName) : base(tableName)
        {
        }

        public static ShpTable Read(string selectedTableName, Transaction tr)
        {
            var sh = new ShpTableReader(selectedTableName);
            sh.tr = tr;

            var res = sh.read();
            if (res != ErrorStatus.OK) return null;

            return sh;
        }

        private ErrorStatus read()
        {
            var rb = ZWLibrary.XData.Get(model, XDName, tr);
            if (rb == null) return ErrorStatus.EntityXDataMissing;

            var enumerator = rb.GetEnumerator();
            // Skips the application name entry.
            enumerator.MoveNext();

            while (enumerator.MoveNext())
            {
                var colname = enumerator.Current;
                // A trailing name with no definition ends the walk instead of raising an error.
                if (!enumerator.MoveNext()) break;
                var def = enumerator.Current;

                var col = decodeColumn(colname, def);
                Table.Columns.Add(col);
            }

            return ErrorStatus.OK;
        }

        private DataColumn decodeColumn(TypedValue colname, TypedValue def)
        {
            string name = colname.Value.ToString();

            object value = def.Value.ToString();
            if (value == null) return new DataColumn(name);

            // The split stops after the first colon, so "string:a:b" gives type "string" with
            // default "a:b", and "timestamp:01/02 12:30" keeps its time whole. With
            // RemoveEmptyEntries, "string:" yields only the type and no default.
            string[] splitted = value.ToString().Split(":".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
            if (splitted == null) return new DataColumn(name);

            string type = splitted[0];

            // --- column type
            Type t = null;
            // A keyword that matches none of these, such as "null", leaves t as null.
            if (type == ShpTableCreator.STRING) t = typeof(string);
            else if (type == ShpTableCreator.DOUBLE) t = typeof(double);
            else if (type == ShpTableCreator.INTEGER) t = typeof(int);
            else if (type == ShpTableCreator.SHORT) t = typeof(short);
            else if (type == ShpTableCreator.LONG) t = typeof(long);
            else if (type == ShpTableCreator.TIMESTAMP) t = typeof(DateTime);
            else if (type == ShpTableCreator.BOOL) t = typeof(bool);

            var col = new System.Data.DataColumn(name, t);

            // --- default value
            if (splitted.Length > 1)
            {
                // Defaults are parsed with Convert under the current culture, which must match the
                // culture they were written in; for example "2,5" parses as 2.5 only where the
                // comma is the decimal separator.
                if (type == ShpTableCreator.STRING) value = splitted[1];
                else if (type == ShpTableCreator.DOUBLE) value = Convert.ToDouble(splitted[1]);
                else if (type == ShpTableCreator.INTEGER) value = Convert.ToInt32(splitted[1]);
                else if (type == ShpTableCreator.SHORT) value = Convert.ToInt16(splitted[1]);
                else if (type == ShpTableCreator.LONG) value = Convert.ToInt64(splitted[1]);
                else if (type == ShpTableCreator.TIMESTAMP) value = Convert.ToDateTime(splitted[1]);
                else if (type == ShpTableCreator.BOOL) value = Convert.ToBoolean(splitted[1]);
                else value = col.DefaultValue;

                col.DefaultValue = value;
            }

            return col;
        }
    }
}
