/*
 * Point wrapper whose NTS feature is a 2D point built from the DBPoint's X and Y, and whose
 * centroid is the point's own position with Z.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    class ShpPoint : ShpEntity
    {
        public ShpPoint(ObjectId id, Transaction tr) : base(id, tr) {}

        public override NetTopologySuite.Geometries.Geometry feature
        {
            get
            {
                DBPoint bp = Tr.GetObject(_id, OpenMode.ForRead) as DBPoint;
                return new NetTopologySuite.Geometries.Point(bp.Position.X, bp.Position.Y);
            }
        }

        public override Point3d Centroid()
        {
            return (Tr.GetObject(_id, OpenMode.ForRead) as DBPoint).Position;
        }
    }
}
