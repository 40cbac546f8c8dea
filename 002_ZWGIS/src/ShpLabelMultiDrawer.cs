/*
 * Label drawer that repeats a polyline's label every MultilabelingDistance along its length. A
 * polyline shorter than one interval gets a single label from the base drawer instead.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Draws every Multilabeling distance
    /// </summary>
    class ShpLabelMultiDrawer : ShpLabelDrawer
    {
        public ShpLabelMultiDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts):
            base(item, tr, opts)
        {
        }

        internal override void Draw()
        {
            Polyline p = _item.Tr.GetObject(_item.Id, OpenMode.ForRead) as Polyline;
            if(p == null) return;
            double length = p.Length;
            if(length < _opts.Linear.MultilabelingDistance)
            {
                base.Draw();
                return;
            }
            // Labels start at distance 0 and step by the interval while still below the length; a
            // length of 25 with an interval of 10 gives labels at 0, 10 and 20.
            double dist = 0;
            while(dist < length)
            {
                this.Draw(dist);
                dist += _opts.Linear.MultilabelingDistance;
            }
            joinAsGroup();
        }

        internal void Draw(double dist)
        {
            // The distance comes from the loop in Draw and stays below the polyline length.
            Polyline p = _item.Tr.GetObject(_item.Id, OpenMode.ForRead) as Polyline;
            Point3d px = p.GetPointAtDist(dist);
            base.Draw(px);
        }
    }
}
