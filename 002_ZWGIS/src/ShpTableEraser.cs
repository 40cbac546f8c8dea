/*
 * Removes a table: it strips the table's data from every entity that ShpFilterByTableName returns,
 * then deletes the schema record and erases the "ZWGIS#" name's definition. The first Run opens
 * its own transaction and commits it whatever erase returned. The second Run reads the schema and
 * works inside the caller's transaction without committing, so the caller decides whether the
 * changes are kept.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class ShpTableEraser : ShpTable
    {
        public ShpTableEraser(System.Data.DataTable table) : base(table) { }

        internal static ErrorStatus Run(System.Data.DataTable table)
        {
            var work = new ShpTableEraser(table);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.erase();

            // --- finalizing
            work.finalize();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        internal static ErrorStatus Run(string tableName, Transaction tr)
        {
            var t = ShpTableReader.Read(tableName, tr);

            var work = new ShpTableEraser(t.Table);
            // The caller's transaction is assigned instead of calling initialize, so every change
            // stays inside that transaction.
            work.tr = tr;
            
            var res = work.erase();
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Entity data is detached first, while the definition still names the table, and the
        /// stored record and its registration are removed only after that succeeded.
        /// </summary>
        private ErrorStatus erase()
        {
            var res = removeInEntities();
            if (res != ErrorStatus.OK) return res;
            ZWLibrary.XData.Remove(model, XDName, tr);
            ZWLibrary.XDatas.EraseDefinition(XDName);
            return ErrorStatus.OK;
        }

        private ErrorStatus removeInEntities()
        {
            ObjectIdCollection ids = ShpFilterByTableName.Filter(Table.TableName);
            
            var res= new ShpDataDetacher().Run(ids,tr);
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }
    }
}
