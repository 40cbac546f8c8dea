/*
 * Draws the part as a polyline through the line drawer, then closes it so the last vertex joins
 * the first.
 */
using ZwSoft.ZwCAD.DatabaseServices;

using DotSpatial.Data;

namespace ZWGIS
{

    class SHP_PolygonDrawer : SHP_LineDrawer
    {
        public SHP_PolygonDrawer(PartRange part) : base(part)
        {

        }

        public override void Draw()
        {
            base.Draw();
            (Drawn as Polyline).Closed = true;
        }
    }
}
