/*
 * Finds or adds layers in the working database and lists or checks layer names. GetOrCreate and
 * AllNames open and end their own transactions. Has reads through a transaction the caller
 * supplies.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// 📚 图层管理工具类
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// 🎯 获取或创建指定名称的图层
        /// 📌 如果图层已存在则返回现有图层
        /// 📌 如果图层不存在则创建新图层 
        /// </summary>
        /// <param name="layerName">图层名称</param>
        /// <returns>图层表记录对象，如果创建失败则返回null</returns>
        public static LayerTableRecord GetOrCreate(string layerName)
        {
            // A null or empty name returns null before any transaction is opened.
            if (string.IsNullOrEmpty(layerName)) return null;
            try
            {
                Database db = HostApplicationServices.WorkingDatabase;
                // The using block disposes this transaction on every path, so any branch that
                // returns without Commit discards its changes.
                Transaction tr = db.TransactionManager.StartTransaction();
                using (tr)
                {
                    LayerTable table = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    // On this branch nothing has been modified, so returning without Commit loses
                    // nothing.
                    if (table.Has(layerName))  // 如果图层已存在，直接返回
                        return tr.GetObject(table[layerName], OpenMode.ForRead) as LayerTableRecord;
                    // 创建新图层
                    table.UpgradeOpen();
                    // A new record only has its name set, so every other layer property keeps its
                    // default value.
                    LayerTableRecord layNew = new LayerTableRecord();
                    layNew.Name = layerName;
                    table.Add(layNew);  // 将新图层添加到图层表中
                    // Registering the new record with the transaction makes it part of what Commit
                    // writes.
                    tr.AddNewlyCreatedDBObject(layNew, true);
                    // Commit has to come before the return, because otherwise disposing the
                    // transaction would roll the new layer back.
                    tr.Commit();
                    return layNew;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are printed and not rethrown, so callers see a failure only as the
                // null return below.
                ZWPrinter.Print(ex);
            }
            return null;
        }
    }

    /// <summary>
    /// 📚 图层集合管理类
    /// </summary>
    public class Layers
    {
        /// <summary>
        /// ⚙️ 模型中所有图层的名称列表
        /// </summary>
        public static List<string> AllNames
        {
            get
            {
                List<string> names = new List<string>();
                var doc = Application.DocumentManager.MdiActiveDocument;
                // A read-only transaction is owned here; the names are collected in the order the
                // layer table enumerates them.
                var tr = doc.TransactionManager.StartTransaction();
                using (tr)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    var table = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId id in table)
                    {
                        var layer = tr.GetObject(id, OpenMode.ForRead) as LayerTableRecord;
                        names.Add(layer.Name);
                    }
                    tr.Commit();
                    return names;
                }
            }
        }
        
        /// <summary>
        /// 🔍 检查图层表中是否存在指定名称的图层
        /// </summary>
        /// <param name="layerName">要检查的图层名称</param>
        /// <param name="tr">数据库事务对象</param>
        /// <returns>如果图层存在返回true，否则返回false</returns>
        public static bool Has(string layerName, Transaction tr)
        {
            // The table is opened ForRead in the caller's transaction, so the caller decides when
            // that transaction ends.
            Database db = HostApplicationServices.WorkingDatabase;
            LayerTable table = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
            // The name is passed straight to the table's Has check without any check of its own.
            return table.Has(layerName);
        }
    }
}
