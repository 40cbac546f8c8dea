/*
 * Looks up block table entries: whether a named block definition exists, and the ObjectId of the
 * model space record. Has and the instance ModelSpace start their own transactions, while the
 * static ModelSpace uses the caller's. Has and the static ModelSpace read
 * HostApplicationServices.WorkingDatabase, but the instance ModelSpace reads the active document's
 * database, and these two can differ.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary {
    public class Blocks {
        /// <summary>
        /// Only reads the block table, so committing on both paths just ends the transaction. The
        /// result is true only when BlockTable.Has finds the name.
        /// </summary>
        internal static bool Has(string BlockName) {
            Database _db = HostApplicationServices.WorkingDatabase;
            Transaction tr = _db.TransactionManager.StartTransaction();
            using (tr) {
                BlockTable blkTbl = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                if (blkTbl != null) {
                    if (blkTbl.Has(BlockName)) {
                        tr.Commit();
                        return true;
                    }
                }
                tr.Commit();
            }
            return false;
        }

        public static ObjectId ModelSpace(Transaction tr) {
            Database db = HostApplicationServices.WorkingDatabase;
            BlockTable blocktable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            // The indexer looks up the record by the standard model space name, so no enumeration
            // is needed.
            return blocktable[BlockTableRecord.ModelSpace];
        }
        public ObjectId ModelSpace() {
            var _doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var name = _doc.Name;
            Database _db = _doc.Database;
            Transaction tr = _db.TransactionManager.StartTransaction();
            using (tr) {
                BlockTable blkTbl = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);

                ObjectId id = blkTbl[BlockTableRecord.ModelSpace];
                tr.Dispose();
                return id;
            }
        }
    }
}
