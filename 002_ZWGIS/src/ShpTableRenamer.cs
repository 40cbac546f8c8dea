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
        /// erase the old table inside the same transaction.
        /// </summary>
        internal static ErrorStatus Run(string oldTableName, string newTableName)
        {
            if (oldTableName == newTableName) return ErrorStatus.OK;

            var work = new ShpTableRenamer(oldTableName, newTableName);

            // --- initializing
            var res = work.initialize();
            if (res != ErrorStatus.OK) return res;

            // --- action
            res = work.evaluate();

            // --- finalizing
            work.finalize();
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
            // The new record is the old array with only its first entry, the application name,
            // replaced, so the field pairs carry over unchanged.
            string xd = "ZWGIS#" + oldName;
            var model = this.model;
            var rb = ZWLibrary.XData.Get(model, xd,tr);
            if (rb == null) return ErrorStatus.InvalidIndex;

            var array = rb.AsArray();
            array[0] = ZWGisData.asTypedValue(DxfCode.ExtendedDataRegAppName, "ZWGIS#" + newName);

            var res = new ResultBuffer(array);
            ZWLibrary.XData.Save(model, res, "ZWGIS#" + newName,tr);

            return ErrorStatus.OK;
        }

        private ErrorStatus renameInEntities()
        {
            var ids = ShpFilterByTableName.Filter(oldName);
            if (ids == null) return ErrorStatus.OK;

            foreach (ObjectId id in ids)
            {
                // Entity xdata is keyed by the bare table name, without the "ZWGIS#" prefix that
                // the table records use.
                var array = ZWLibrary.XData.Get(id, oldName, tr).AsArray();
                array[0] = ZWGisData.asTypedValue(DxfCode.ExtendedDataRegAppName, newName);

                var res = new ResultBuffer(array);
                ZWLibrary.XData.Save(id, res, newName,tr);
            }

            return ErrorStatus.OK;
        }
    }
}
