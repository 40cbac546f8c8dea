/*
 * Lists the names registered in the drawing's RegApp table and erases a registration by name. Each
 * public member starts, commits and disposes its own transaction on the active document.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// 📚 扩展数据管理类
    /// </summary>
    public class XDatas
    {
        /// <summary>
        /// ⚙️ 获取当前图纸中所有注册应用程序的名称列表
        /// </summary>
        public static List<string> Names
        {
            get
            {
                // A new list is returned on each get, filled in the order the RegApp table
                // enumerates its records.
                List<string> names = new List<string>();
                var doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                var tr = doc.TransactionManager.StartTransaction();
                using (tr)
                {
                    //读取注册应用程序表
                    foreach (ObjectId i in (RegAppTable)(tr.GetObject(db.RegAppTableId, OpenMode.ForRead)))
                    {
                        RegAppTableRecord record = (RegAppTableRecord)(tr.GetObject(i, OpenMode.ForRead));
                        names.Add(record.Name);
                    }
                    // The transaction only reads, so this Commit changes nothing in the drawing.
                    tr.Commit();
                }
                return names;
            }
        }
        
        /// <summary>
        /// 🗑️ 删除指定名称的扩展数据定义
        /// </summary>
        /// <param name="name">要删除的扩展数据定义名称</param>
        public static void EraseDefinition(string name)
        {
            var doc= Application.DocumentManager.MdiActiveDocument;

            Database db = doc.Database;
            var tr = doc.TransactionManager.StartTransaction();
            using (tr)
            {
                // The table is opened ForWrite even on the path that only checks whether the name
                // is there.
                RegAppTable table = tr.GetObject(db.RegAppTableId, OpenMode.ForWrite, false) as RegAppTable;
                // A missing name leaves through the using block without Commit, and nothing has
                // changed.
                if (!table.Has(name)) return;

                var id = table[name];
                var record = tr.GetObject(id, OpenMode.ForWrite, false) as RegAppTableRecord;
                // Erasing the record removes the registration; the change is kept only once Commit
                // runs on the next line.
                record.Erase();
                tr.Commit();
            }
        }
    }
}
