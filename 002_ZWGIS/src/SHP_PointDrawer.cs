/*
 * Builds one database point from a shapefile part. Vertices with an infinite coordinate are
 * skipped. Each finite vertex moves the same point, so the last finite one wins; if none is
 * finite, Drawn is not set here.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using DotSpatial.Data;

using System.Linq;

namespace ZWGIS
{

    class SHP_PointDrawer : SHP_Drawer
    {
        public SHP_PointDrawer(PartRange part) : base (part)
        {

        }

        public override void Draw()
        {
            var pt = new DBPoint();
            pt.SetDatabaseDefaults();
            for (var i = 0; i < _part.NumVertices; i++)
            {
                var v = _part.ElementAt(i);
                if (double.IsInfinity(v.X) || double.IsInfinity(v.Y)) continue;
                pt.Position = new Point3d(v.X, v.Y, 0);
                Drawn = pt;
            }
        }
    }
}
