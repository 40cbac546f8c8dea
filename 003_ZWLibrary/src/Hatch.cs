/*
 * Builds solid, associative hatches from a single boundary and lists the hatch pattern names the
 * application knows about. Both Create overloads follow the same steps: database defaults, the
 * SOLID pattern, one outermost loop from the given id, then evaluation. Neither overload adds the
 * hatch to a block table record, so the caller must append it to a space and register it with a
 * transaction.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows.Data;

namespace ZWLibrary
{
    public class HatchFactory
    {
        /// <summary>
        /// 📚 使用实体对象创建填充
        /// </summary>
        /// <param name="baseEntity">📌 基准实体对象</param>
        /// <param name="tr">🔄 当前事务</param>
        /// <param name="hatch">✨ 创建的填充对象</param>
        /// <returns>✅ 返回操作状态</returns>
        public static ErrorStatus Create(Entity baseEntity, Transaction tr, out Hatch hatch)
        {
            // The out parameter is assigned first, so the caller always receives a hatch object
            // when the method returns.
            hatch = new Hatch();
            hatch.SetDatabaseDefaults();
            hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            hatch.Associative = true;
            // The only loop comes from the boundary entity's ObjectId, so that entity has to be in
            // the database already for its Id to refer to it.
            ObjectIdCollection ids = new ObjectIdCollection { baseEntity.Id };
            hatch.AppendLoop(HatchLoopTypes.Outermost, ids);
            // EvaluateHatch computes the fill geometry from the appended loop; it has to run after
            // AppendLoop.
            hatch.EvaluateHatch(true);
            // OK is returned on every path; failures from the API calls above come through as
            // exceptions.
            return ErrorStatus.OK;
        }

        /// <summary>
        /// 📚 使用对象ID创建填充
        /// </summary>
        /// <param name="baseEntity">📌 基准对象ID</param>
        /// <param name="tr">🔄 当前事务</param>
        /// <param name="hatch">✨ 创建的填充对象</param>
        /// <returns>✅ 返回操作状态</returns>
        public static ErrorStatus Create(ObjectId baseEntity, Transaction tr, out Hatch hatch)
        {
            hatch = new Hatch();
            hatch.SetDatabaseDefaults();
            hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            hatch.Associative = true;
            ObjectIdCollection ids = new ObjectIdCollection { baseEntity };
            hatch.AppendLoop(HatchLoopTypes.Outermost, ids);
            hatch.EvaluateHatch(true);
            return ErrorStatus.OK;
        }
    }

    /// <summary>
    /// 📚 填充图案管理类
    /// </summary>
    public class Hatches
    {
        /// <summary>
        /// ⚙️ 获取系统预定义的所有填充图案名称
        /// </summary>
        public static List<string> Names
        {
            get
            {
                // A new list is built on each get, so callers can change it without affecting
                // later reads.
                var names = new List<string>();
                var ed = Application.DocumentManager.MdiActiveDocument.Editor;
                // The names come from the application's pattern catalogue, not from the patterns
                // used in the current drawing.
                foreach (var name in HatchPatterns.Instance.AllPatterns)
                    names.Add(name);
                return names;
            }
        }
    }
}
