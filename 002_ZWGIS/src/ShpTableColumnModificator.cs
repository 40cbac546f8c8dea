/*
 * Changes one column's type or default value in a stored table schema. Each static entry point
 * opens a transaction and checks that the column name is in the stored record. It then updates the
 * DataColumn object itself and rewrites only that column's encoded definition in place. finalize
 * runs whatever the action returned, so the transaction is committed even when the action failed.
 */
using System;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class ShpTableColumnModificator : ShpTableCreator
    {
        public ShpTableColumnModificator(DataTable table):base(table){}

        public static ErrorStatus Retype(DataTable table, DataColumn column, Type type)
        {
            var work = new ShpTableColumnModificator(table);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.retype(column, type);

            // --- finalizing
            work.finalize();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        internal static ErrorStatus ReSetDefault(DataTable table, System.Data.DataColumn column, object newVal)
        {
            var work = new ShpTableColumnModificator(table);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.resetdefault(column, newVal);

            // --- finalizing
            work.finalize();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        private ErrorStatus retype(DataColumn column, Type type)
        {
            if (!isDefined(column)) return ErrorStatus.KeyNotFound;

            // The caller's column is changed before the stored record, so if save fails the column
            // object still holds the new type.
            column.DataType = type;
            var res = save(column);
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        private ErrorStatus resetdefault(DataColumn column, object newdefval)
        {
            if (!isDefined(column)) return ErrorStatus.KeyNotFound;

            column.DefaultValue = newdefval;
            var res = save(column);
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        protected ErrorStatus save(System.Data.DataColumn column)
        {
            
            var rb = ZWLibrary.XData.Get(model, XDName, tr);
            if(rb == null)return ErrorStatus.EntityXDataMissing;

            var array = rb.AsArray();

            // The record is laid out as [app name, name1, def1, name2, def2, ...], so the
            // definition sits right after its name; a name found at index 3 means its definition
            // is replaced at index 4.
            var field = array.First(s => s.Value.ToString() == column.ColumnName);
            int position = Array.IndexOf(array, field);
            array[position + 1] = encodeColumn(column);

            var res = ZWLibrary.XData.Save(model, new ZwSoft.ZwCAD.DatabaseServices.ResultBuffer(array),XDName,tr);
            
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }
    }
}
