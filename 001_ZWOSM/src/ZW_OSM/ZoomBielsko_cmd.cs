/*
 * Defines a command that zooms the view to one fixed rectangle, given as two corner points with
 * zero Z.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZW_OSM
{
    class ZoomBielsko_cmd
    {
        [CommandMethod("ZoomBielsko")]
        public static void Run()
        {
            Zoom.Extends(new Extents3d(new Point3d(18.996048, 49.7976662, 0), new Point3d(19.0900538, 49.842605, 0)));
        }
    }
}
