/*
 * Picks the ShpEntity subclass for a drawing entity by its runtime type. Points become ShpPoint,
 * closed polylines and circles become ShpPolygon, and open polylines, lines and arcs become
 * ShpPolyLine. Any other type gives null, which the callers skip. The transaction is handed to the
 * wrapper for its later reads.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWGIS
{
    public class ShpEntityFactory
    {
        public static ShpEntity Create(ObjectId id, Transaction tr)
        {
            Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
            if (ent is ZwSoft.ZwCAD.DatabaseServices.DBPoint)
            {
                return new ShpPoint(id, tr);
            }
            else if (ent is ZwSoft.ZwCAD.DatabaseServices.Polyline)
            {
                if((ent as Polyline).Closed)
                    return new ShpPolygon(id, tr);
                else
                    return new ShpPolyLine(id, tr);
            }
            else if (ent is ZwSoft.ZwCAD.DatabaseServices.Circle)
            {
                // not very correct
                return new ShpPolygon(id, tr);
            }
            else if (ent is ZwSoft.ZwCAD.DatabaseServices.Line)
            {
                return new ShpPolyLine(id, tr);
            }
            else if (ent is ZwSoft.ZwCAD.DatabaseServices.Arc)
            {
                return new ShpPolyLine(id, tr);
            }
            else return null;
        }
    }
}
