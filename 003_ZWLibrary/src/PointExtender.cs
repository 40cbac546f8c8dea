using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// 点坐标扩展方法类
    /// </summary>
    public static class PointExtender
    {
        /// <summary>
        /// 将2D点转换为3D点（Z坐标设为0）
        /// </summary>
        /// <param name="pt">2D点坐标</param>
        /// <returns>转换后的3D点坐标</returns>
        public static Point3d As3D(this Point2d pt) { return new Point3d(pt.X, pt.Y, 0); }

        /// <summary>
        /// 将3D点转换为2D点（忽略Z坐标）
        /// </summary>
        /// <param name="pt">3D点坐标</param>
        /// <returns>转换后的2D点坐标</returns>
        public static Point2d As2D(this Point3d pt) { return new Point2d(pt.X, pt.Y); }
    }
}
