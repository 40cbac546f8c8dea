/*
 * Turns one shapefile part into an open lightweight polyline. Vertices are added in part order
 * with zero bulge and zero widths, and the result is left in Drawn for the caller.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using DotSpatial.Data;

using System.Linq;

namespace ZWGIS
{

    class SHP_LineDrawer : SHP_Drawer
    {
        public SHP_LineDrawer(PartRange part) : base (part)
        {

        }

        public override void Draw()
        {
            var pl = new Polyline();
            for (var i = 0; i < _part.NumVertices; i++)
            {
                var v = _part.ElementAt(i);
                pl.AddVertexAt(i, new Point2d(v.X, v.Y), 0, 0, 0);
            }
            Drawn = pl;
        }
    }
}
