/*
 * Base for table operations that store a DataTable schema as extended data on the object returned
 * by ZWLibrary.Blocks.ModelSpace. initialize starts a transaction on the working database and
 * finalize commits it, so a subclass does its work between those two calls.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class ShpTable
    {
        internal ShpTable(string tableName)
        {
            Table = new System.Data.DataTable(tableName);
        }

        internal ShpTable(System.Data.DataTable table)
        {
            Table = table;
        }

        internal System.Data.DataTable Table { get; private set; }

        protected Transaction tr;

        internal virtual ErrorStatus initialize()
        {
            tr = db.TransactionManager.StartTransaction();
            return ErrorStatus.OK;
        }

        internal void finalize()
        {
            tr.Commit();
        }

        protected Database db = HostApplicationServices.WorkingDatabase;

        internal ObjectId model => ZWLibrary.Blocks.ModelSpace(tr);

        /// <summary>
        /// A table named "roads" is stored under "ZWGIS#roads".
        /// </summary>
        internal string XDName => "ZWGIS#" + Table.TableName;
    }
}
