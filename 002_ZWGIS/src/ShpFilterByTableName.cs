using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Selection helper that keeps only entities whose xdata is registered under the given table
    /// name.
    /// </summary>
    class ShpFilterByTableName
    {
        /// <summary>
        /// returns objects which have a xdata part which contains
        /// app name corresponsing to passed tableName
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        internal static ObjectIdCollection Filter(string tableName)
        {
            return SSGet.ByXData(tableName);
        }
    }
}
