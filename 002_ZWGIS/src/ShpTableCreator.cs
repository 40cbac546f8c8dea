/*
 * Creates table schema records and adds or renames their fields, storing each schema as extended
 * data on the model space object. A record starts with the application name "ZWGIS#" plus the
 * table name. It continues with alternating entries: a column name, then a definition made of a
 * type keyword and, when a default exists, a colon and that default. Each static entry point opens
 * a transaction through initialize, runs one private action and commits through finalize whatever
 * that action returned. ShpTableReader parses these keywords back, and ShpTableColumnModificator
 * reuses encodeColumn and isDefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class ShpTableCreator : ShpTable
    {
        /// <summary>
        /// These keywords are written into stored definitions and matched exactly when read back,
        /// so changing one stops schemas already in a drawing from being read with their types.
        /// </summary>
        internal static string STRING = "string";
        internal static string DOUBLE = "double";
        internal static string INTEGER = "in";
        internal static string SHORT = "short";
        internal static string LONG = "long";
        internal static string TIMESTAMP = "timestamp";
        internal static string BOOL = "bool";
        /// <summary>
        /// Written for any column type outside the list above, for example float or decimal.
        /// </summary>
        internal static string NUL = "null";

        public ShpTableCreator(System.Data.DataTable table) : base(table) { }

        internal static ErrorStatus Create(string tableName, System.Data.DataColumnCollection columns)
        {
            if (columns is null) return ErrorStatus.InvalidInput;

            System.Data.DataTable t = new System.Data.DataTable(tableName);

            // Only each column's name, type and default are copied into the new table.
            foreach (System.Data.DataColumn column in columns)
            {
                var col = t.Columns.
                    Add(column.ColumnName, column.DataType);
                col.DefaultValue = column.DefaultValue;
            }

            return Create(t);
        }

        internal static ErrorStatus Create(System.Data.DataTable table)
        {
            // --- prepare
            var work = new ShpTableCreator(table);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.create();

            // --- finalizing
            work.finalize();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Any exception is printed and InvalidInput returned; otherwise the status of saving the
        /// xdata is returned.
        /// </summary>
        ErrorStatus create()
        {
            try
            {
                // --- check table is not defined yet
                if (tableIsDefined(Table)) return ErrorStatus.AlreadyInDb;

                // --- check schema definition validity
                ErrorStatus res = validate(Table.Columns);
                if (res != ErrorStatus.OK) return res;

                // --- generate the xdata
                ResultBuffer rb = ZWGisData.asResBuf(DxfCode.ExtendedDataRegAppName, XDName);
                foreach (System.Data.DataColumn column in Table.Columns)
                {
                    addColumn(ref rb, column);
                }

                // --- write XData
                return ZWLibrary.XData.Save(model, rb,XDName,tr);
            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }

            return ErrorStatus.InvalidInput;
        }

        bool tableIsDefined(System.Data.DataTable table)
        {
            var xdNames = new ShpTables().Names;
            return xdNames.Contains(table.TableName);
        }

        /// <summary>
        /// Zero columns give InvalidInput, and duplicate names are found with exact, case-sensitive
        /// string comparison.
        /// </summary>
        ErrorStatus validate(System.Data.DataColumnCollection columns)
        {
            var nb = Table.Columns.Count;
            if (nb == 0) return ErrorStatus.InvalidInput;

            // --- check duplicated names
            List<string> colNames = new List<string>();
            foreach (System.Data.DataColumn column in Table.Columns)
            {
                if (colNames.Contains(column.ColumnName)) return ErrorStatus.InvalidInput;
                colNames.Add(column.ColumnName);
            }

            return ErrorStatus.OK;
        }

        internal static ErrorStatus RenameField(System.Data.DataTable table, string field, string newFieldName)
        {
            try
            {
                var work = new ShpTableCreator(table);

                // --- initializing
                var res = work.initialize();
                if (res != ErrorStatus.OK) return res;

                // --- action
                res = work.rename(field, newFieldName);

                // --- finalizing
                work.finalize();
                if (res != ErrorStatus.OK) return res;

            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus rename(string field, string newFieldName)
        {
            
            var rb = ZWLibrary.XData.Get(model, XDName, tr);
            if(rb == null) return ErrorStatus.EntityXDataMissing;

            var array = rb.AsArray();

            try
            {
                // Only the stored record changes; the DataTable column keeps its old name. First
                // throws when no entry matches, and that exception is printed and turned into
                // InvalidInput.
                var attribut = array.First(s => s.Value.ToString() == field);
                int position = Array.IndexOf(array, attribut);
                array[position] = ZWGisData.asTypedValue(newFieldName);

                return ZWLibrary.XData.Save(model, new ResultBuffer(array), XDName,tr);

            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }

            return ErrorStatus.InvalidInput;
        }

        internal static ErrorStatus AddField(System.Data.DataTable table, System.Data.DataColumn column)
        {
             // --- prepare
            var work = new ShpTableCreator(table);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.add(column);

            // --- finalizing
            work.finalize();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        private ErrorStatus add(System.Data.DataColumn column)
        {
            // The name is checked twice: against the in-memory table and, below, against the
            // stored record; either match gives AlreadyInDb.
            if (Table.Columns.Contains(column.ColumnName)) return ErrorStatus.AlreadyInDb;

            try
            {
                if (isDefined(column)) return ErrorStatus.AlreadyInDb;

                // The pair is appended at the end of the stored record, and Table itself is left
                // unchanged. If no record is stored, rb is null, and the exception that follows is
                // printed and InvalidInput returned.
                var rb = ZWLibrary.XData.Get(model, XDName,tr);
                addColumn(ref rb, column);

                return ZWLibrary.XData.Save(model, rb, XDName, tr);

            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }
            return ErrorStatus.InvalidInput;
        }

        /// <summary>
        /// Appends one name/definition pair; the reader and isDefined rely on every name being
        /// followed by exactly one definition.
        /// </summary>
        private void addColumn(ref ResultBuffer rb, System.Data.DataColumn column)
        {
            rb.Add(ZWGisData.asTypedValue(column.ColumnName));
            rb.Add(encodeColumn(column));
        }

        /// <summary>
        /// A double column with default 2.5 encodes as "double:2.5", and a string column with no
        /// default (DBNull) encodes as just "string". The default is written with ToString, and the
        /// reader parses it with Convert, both under the current culture.
        /// </summary>
        protected TypedValue encodeColumn(System.Data.DataColumn column)
        {
            string type;

            if (column.DataType == typeof(string))
                type = STRING;
            else if (column.DataType == typeof(double))
                type = DOUBLE;
            else if (column.DataType == typeof(int))
                type = INTEGER;
            else if (column.DataType == typeof(short))
                type = SHORT;
            else if (column.DataType == typeof(long))
                type = LONG;
            else if (column.DataType == typeof(DateTime))
                type = TIMESTAMP;
            else if (column.DataType == typeof(bool))
                type = BOOL;
            else type = NUL;

            string xd = type;

            if (!(column.DefaultValue is DBNull))
                xd += ":" + column.DefaultValue.ToString();
            

            return ZWGisData.asTypedValue(DxfCode.ExtendedDataAsciiString, xd);
        }

        /// <summary>
        /// The first MoveNext skips the application name. After that the names are compared, and
        /// the definition that follows each name is skipped.
        /// </summary>
        protected bool isDefined(System.Data.DataColumn column)
        {
            var rb = ZWLibrary.XData.Get(model, XDName,tr);
            if (rb is null) return false;

            var enumerator = rb.GetEnumerator();
            if (enumerator == null) return false;
            enumerator.MoveNext();

            bool isIn = false;
            // Names sit at every other position after the app name. The inner MoveNext steps over
            // each definition, so a definition string that equals the column name is never taken
            // for a name.
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.ToString() == column.ColumnName) isIn = true;
                enumerator.MoveNext();
            }
            // The buffer is disposed here because it is only read.
            rb.Dispose();

            return isIn;
        }

    }
}
