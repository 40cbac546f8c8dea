/*
 * Builds the matrix that maps a view's eye coordinates to world coordinates, and its inverse. It
 * uses the view's direction, target and twist.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using System;

namespace ZWLibrary
{
    /// <summary>
    /// 视图表记录扩展类
    /// </summary>
    public static class ViewExtender
    {
        /// <summary>
        /// 将眼睛坐标系转换为世界坐标系
        /// </summary>
        /// <param name="view">视图表记录对象</param>
        /// <returns>转换后的矩阵</returns>
        public static Matrix3d EyeToWorld(this ViewTableRecord view)
        {
            // The null check is explicit because an extension method can be called on a null
            // reference.
            if (view == null)
                throw new ArgumentNullException("view");

            // The factors apply right to left. PlaneToWorld tilts the eye plane to face
            // ViewDirection, Displacement moves its origin to Target, and the rotation by minus
            // ViewTwist turns it about ViewDirection through Target.
            return Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target)
                * Matrix3d.Displacement(view.Target - Point3d.Origin)
                * Matrix3d.PlaneToWorld(view.ViewDirection);
        }

        /// <summary>
        /// 将世界坐标系转换为眼睛坐标系
        /// </summary>
        /// <param name="view">视图表记录对象</param>
        /// <returns>转换后的矩阵</returns>
        public static Matrix3d WorldToEye(this ViewTableRecord view)
        {
            // The inverse of EyeToWorld is returned, so a null view is rejected by EyeToWorld's
            // check.
            return view.EyeToWorld().Inverse();
        }
    }
}
