/*
 * Renames a table under one transaction started on the active document. It moves each old-table
 * entity's data to the new name, copies the schema record under "ZWGIS#" plus the new name, and
 * then erases the old table through ShpTableEraser using the same transaction. If any step returns
 * an error, the transaction is disposed by the using block without being committed.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    partial class ShpTableRenamer
    {
        private Transaction tr;
        private string oldName;
        
        private string newName;

        public ShpTableRenamer(string oldTableName, string newTableName)
        {
            oldName = oldTableName;
            newName = newTableName;
        }

        /// <summary>
        /// The order is: copy the entity data to the new name, write the new table record, then
        /// erase the old table inside the same transaction, which is committed only when every
        /// step succeeds.
        /// </summary>
        internal static ErrorStatus Run(string oldTableName, string newTableName)
        {
            // Equal names return OK without opening a transaction; the comparison is ordinal and
            // case-sensitive.
            if (oldTableName == newTableName) return ErrorStatus.OK;

            var work = new ShpTableRenamer(oldTableName, newTableName);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            using (work.tr)
            {
                // --- action
                res = work.evaluate();

                // --- finalizing
                if (res == ErrorStatus.OK) work.finalize();
            }
            if (res != ErrorStatus.OK) return res;

            return ErrorStatus.OK;
        }

        private void finalize()
        {
            tr.Commit();
        }

        private ErrorStatus initialize()
        {
            var manager = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
            tr = manager.StartTransaction();
            return ErrorStatus.OK;
        }

        private ErrorStatus evaluate()
        {
            var res = renameInEntities();
            if (res != ErrorStatus.OK) return res;

            res = renameInListOfTables();
            if (res != ErrorStatus.OK) return res;

            res = ShpTableEraser.Run(oldName,tr);
            if (res != ErrorStatus.OK) return res;
            return ErrorStatus.OK;
        }

        private ErrorStatus renameInListOfTables()
        {            
            // The schema record is keyed by "ZWGIS#" plus the table name, while entity data below
            // is keyed by the bare table name.
            string xd = "ZWGIS#" + oldName;
            var model = ZWLibrary.Blocks.ModelSpace(tr);
            var rb = ZWLibrary.XData.Get(model, xd,tr);
            if (rb == null) return ErrorStatus.InvalidIndex;

            var array = rb.AsArray();
            // Only the leading application name changes; the name/definition pairs are copied
            // unchanged under the new key.
            array[0] = ZWGisData.asTypedValue(DxfCode.ExtendedDataRegAppName, "ZWGIS#" + newName);

            var res = new ResultBuffer(array);
            ZWLibrary.XData.Save(model, res, "ZWGIS#" + newName,tr);

            return ErrorStatus.OK;
        }

        private ErrorStatus renameInEntities()
        {
            var ids = ShpFilterByTableName.Filter(oldName);
            // A null filter result means there are no entities to move, which still counts as
            // success.
            if (ids == null) return ErrorStatus.OK;

            foreach (ObjectId id in ids)
            {
                // The entity's copy of the data is keyed by the table name itself, so its first
                // entry is replaced and the data is saved again under the new name.
                var array = ZWLibrary.XData.Get(id, oldName, tr).AsArray();
                array[0] = ZWGisData.asTypedValue(DxfCode.ExtendedDataRegAppName, newName);

                var res = new ResultBuffer(array);
                ZWLibrary.XData.Save(id, res, newName,tr);

                // The "ZWGIS" record names the entity's table as "#" plus its name, and the old
                // name's data goes, so erasing the old table below finds nothing to detach.
                var tables = ZWLibrary.XData.Get(id, "ZWGIS", tr).AsArray();
                // Starting at 1 skips the application name, so [ZWGIS, #roads, #rivers] renamed
                // from roads to streets becomes [ZWGIS, #streets, #rivers].
                for (int i = 1; i < tables.Length; i++)
                    if (tables[i].Value as string == "#" + oldName) tables[i] = ZWGisData.asTypedValue("#" + newName);
                ZWLibrary.XData.Save(id, new ResultBuffer(tables), "ZWGIS", tr);
                ZWLibrary.XData.Remove(id, oldName, tr);
            }

            return ErrorStatus.OK;
        }
    }
}
