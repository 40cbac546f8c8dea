/*
 * Adds extension methods that append every ObjectId from an array or from another collection to an
 * ObjectIdCollection.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// ObjectIdCollection的扩展方法类
    /// </summary>
    public static class ObjectIdCollectionExtender
    {
        /// <summary>
        /// 添加数组中的所有ObjectId到集合中
        /// </summary>
        public static void Add(this ObjectIdCollection coll, ObjectId[] ids)
        {
            // A null source is ignored. The target collection itself must not be null, because Add
            // is called on it.
            if (ids == null) return;
            // The ids are appended in source order.
            foreach (ObjectId i in ids)
                coll.Add(i);
        }

        /// <summary>
        /// 添加另一个ObjectId集合中的所有ObjectId到集合中
        /// </summary>
        public static void Add(this ObjectIdCollection coll, ObjectIdCollection ids)
        {
            if (ids == null) return;
            foreach (ObjectId i in ids)
                coll.Add(i);
        }
    }
}
