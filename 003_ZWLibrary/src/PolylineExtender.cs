/*
 * Reads a lightweight polyline's vertices into 2D or 3D point collections, indexed from 0 up to
 * NumberOfVertices minus one.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// 多段线扩展方法类
    /// </summary>
    public static class PolylineExtender
    {
        /// <summary>
        /// 获取多段线的二维顶点坐标集合
        /// </summary>
        /// <param name="polyline">多段线对象</param>
        /// <returns>二维点坐标集合</returns>
        public static Point2dCollection Coordinates(this Polyline polyline)
        {
            Point2dCollection pts = new Point2dCollection();
            // A polyline with no vertices gives an empty collection. A polyline with 4 vertices
            // reads indices 0 to 3, in vertex order.
            for(int i = 0;i< polyline.NumberOfVertices; i++)
            {
                // GetPoint2dAt returns each vertex as a 2D point, so any elevation is not kept.
                pts.Add(polyline.GetPoint2dAt(i));
            }
            return pts;
        }

        /// <summary>
        /// 获取多段线的三维顶点坐标集合
        /// </summary>
        /// <param name="polyline">多段线对象</param>
        /// <returns>三维点坐标集合</returns>
        public static Point3dCollection Coordinates3d(this Polyline polyline)
        {
            Point3dCollection pts = new Point3dCollection();
            for (int i = 0; i < polyline.NumberOfVertices; i++)
            {
                // GetPoint3dAt returns each vertex as a 3D point, for callers that need
                // coordinates in space.
                pts.Add(polyline.GetPoint3dAt(i));
            }
            return pts;
        }
    }
}
