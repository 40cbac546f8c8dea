/*
 * Writes, clears and reads extended data (XData) on database objects. The application name is
 * registered in the RegApp table before any write. Most operations come in two forms: one that
 * runs inside the caller's transaction, and a wrapper that starts one on the active document,
 * calls the first form and commits.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using System;

namespace ZWLibrary
{
    /// <summary>
    /// 扩展数据(XData)管理工具类
    /// </summary>
    public class XData
    {
        /// <summary>
        /// 为指定对象保存扩展数据
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="rb">扩展数据缓冲区</param>
        /// <param name="AppName">应用程序名称</param>
        public static void Save(ObjectId id, ResultBuffer rb, string AppName)
        {
            // The editor fetched here is not used by the save.
            var doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            var tr = doc.TransactionManager.StartTransaction();
            using (tr)
            {
                // Commit follows only if the inner save returns normally; if it throws, the using
                // block disposes the transaction without committing.
                Save(id, rb, AppName,tr);
                tr.Commit();
            }
        }

        /// <summary>
        /// 为指定对象保存扩展数据（使用现有事务）
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="rb">扩展数据缓冲区</param>
        /// <param name="AppName">应用程序名称</param>
        /// <param name="tr">事务对象</param>
        /// <returns>操作状态</returns>
        public static ErrorStatus Save(ObjectId id, ResultBuffer rb, string AppName,Transaction tr)
        {
            // Registration comes first because XData can only be attached under an application
            // name that is in the RegApp table.
            AddRegAppTableRecord(AppName, tr);
            // The object is opened ForWrite because assigning XData changes it.
            var ent = tr.GetObject(id, OpenMode.ForWrite);
            if (ent == null)
                return ErrorStatus.WrongObjectType;
            // Assigning XData replaces the object's data for the application names found in rb.
            ent.XData = rb;
            // The buffer is disposed here, so callers must not use rb after this call.
            rb.Dispose();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// 从指定对象移除扩展数据
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="AppName">应用程序名称</param>
        /// <param name="tr">事务对象</param>
        /// <returns>操作状态</returns>
        public static ErrorStatus Remove(ObjectId id, string AppName, Transaction tr)
        {
            
            // Unlike Save, this path does not register the application name first.
            var ent = tr.GetObject(id, OpenMode.ForWrite);
            if (ent == null)
                return ErrorStatus.WrongObjectType;
            // A buffer that holds only the application name tells the object to drop that
            // application's XData, while data for other applications stays.
            var rb = new ResultBuffer(new TypedValue(Convert.ToInt32(DxfCode.ExtendedDataRegAppName), AppName));
            ent.XData = rb;
            rb.Dispose();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// 在注册应用程序表中添加记录
        /// </summary>
        /// <param name="regAppName">注册应用程序名称</param>
        /// <param name="tr">事务对象</param>
        private static void AddRegAppTableRecord(string regAppName, Transaction tr)
        {
            // A failure is printed and thrown on, so no XData is assigned under an unregistered
            // name.
            try
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                var db= doc.Database;
                // The RegApp table is opened ForWrite in the caller's transaction; a new record is
                // added only if the name is missing.
                var rat = (RegAppTable)(tr.GetObject(db.RegAppTableId, OpenMode.ForWrite, false));
                if (!rat.Has(regAppName))
                {
                    rat.UpgradeOpen();
                    var ratr = new RegAppTableRecord();
                    ratr.Name = regAppName;
                    rat.Add(ratr);
                    // The new record becomes permanent only when the caller's transaction commits.
                    tr.AddNewlyCreatedDBObject(ratr, true);
                }
            }
            catch (System.Exception ex)
            {
                // The exception is printed and then rethrown, so Save stops before it assigns any
                // XData.
                ZWPrinter.Print(ex);
                throw;
            }
        }

        /// <summary>
        /// 在注册应用程序表中添加记录（自动创建事务）
        /// </summary>
        /// <param name="regAppName">注册应用程序名称</param>
        private static void AddRegAppTableRecord(string regAppName)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // This overload owns its transaction and commits right after registering the name.
            var tr = doc.TransactionManager.StartTransaction();
            using (tr)
            {
                AddRegAppTableRecord(regAppName, tr);
                tr.Commit();
            }
        }

        /// <summary>
        /// 获取指定对象的扩展数据（自动创建事务）
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="Label">应用程序名称</param>
        /// <returns>扩展数据缓冲区，如果没有数据则返回null</returns>
        public static ResultBuffer Get(ObjectId id, string Label)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            var tr = doc.TransactionManager.StartTransaction();
            using (tr)
            {
                // The buffer is returned to the caller, who owns it once this transaction has
                // ended.
                var rb = Get(id, Label, tr);
                tr.Commit();
                return rb;
            }
        }
        
        /// <summary>
        /// 获取指定对象的扩展数据
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="Label">应用程序名称</param>
        /// <param name="tr">事务对象</param>
        /// <returns>扩展数据缓冲区，如果没有数据则返回null</returns>
        public static ResultBuffer Get(ObjectId id, string Label, Transaction tr)
        {
            // The object is opened ForRead, since reading XData changes nothing.
            var ent = tr.GetObject(id, OpenMode.ForRead);
            // The result is null when the object has no XData for that application name.
            return ent.GetXDataForApplication(Label);
        }

        /// <summary>
        /// 获取指定对象的扩展数据
        /// </summary>
        /// <param name="obj">数据库对象</param>
        /// <param name="Label">应用程序名称</param>
        /// <returns>扩展数据缓冲区，如果没有数据则返回null</returns>
        public static ResultBuffer Get(DBObject obj, string Label)
        {
            // The object must already be open, because no transaction is used here.
            return obj.GetXDataForApplication(Label);
        }
    }
}
