/*
 * Lists, finds or creates text styles and reads the active text style name. Names owns its own
 * transaction. GetOrCreate works inside the caller's transaction, so any new style is saved only
 * when the caller commits.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// 文字样式管理类
    /// </summary>
    public class TextStyles
    {
        /// <summary>
        /// 获取当前图纸中所有文字样式的名称列表
        /// </summary>
        public static List<string> Names
        {
            get
            {
                var tr = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction();
                using (tr)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    TextStyleTable tst = (TextStyleTable)(tr.GetObject(db.TextStyleTableId, OpenMode.ForRead));
                    // The names are collected in the order the style table enumerates its records.
                    var styleNames = new List<string>();
                    foreach (ObjectId i in tst)
                    {
                        TextStyleTableRecord tb = tr.GetObject(i, OpenMode.ForRead) as TextStyleTableRecord;
                        styleNames.Add(tb.Name);
                    }

                    tr.Commit();
                    return styleNames;
                }
            }
                
        }

        /// <summary>
        /// 获取或创建指定名称的文字样式
        /// </summary>
        /// <param name="styleName">样式名称</param>
        /// <param name="tr">当前事务对象</param>
        /// <returns>文字样式的ObjectId</returns>
        public static ObjectId GetOrCreate(string styleName, Transaction tr)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            TextStyleTable tst = tr.GetObject(db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;

            // An existing style returns its id straight away, without opening the record and
            // without upgrading the table.
            if (tst.Has(styleName)) return tst[styleName];
            // A new style only has its name set, so its font and other properties keep their
            // defaults.
            TextStyleTableRecord tstr = new TextStyleTableRecord();
            tstr.Name = styleName;
            // The table was opened ForRead and must be upgraded before Add can change it.
            tst.UpgradeOpen();
            ObjectId styleId = tst.Add(tstr);
            // Registering the new record ties its lifetime to the caller's transaction; an abort
            // would remove the style again.
            tr.AddNewlyCreatedDBObject(tstr, true);
            return styleId;
        }

        /// <summary>
        /// 获取当前激活的文字样式名称
        /// </summary>
        public static string Active
        {
            get
            {
                // The TEXTSTYLE system variable is read. The "as string" cast gives null if the
                // value is not a string.
                return ZwSoft.ZwCAD.ApplicationServices.Application.GetSystemVariable("TEXTSTYLE") as string;
            }
        }
    }
}
