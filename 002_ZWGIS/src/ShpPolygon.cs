/*
 * Closed-shape wrapper that reads a Polyline through the shared transaction to give an NTS polygon
 * with one outer ring, its raw vertices and a label centroid. The centroid is the centre of the
 * geometric extents rather than the area centroid, so for concave shapes it can fall outside the
 * shape.
 */
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Data;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    class ShpPolygon : ShpEntity
    {
        public ShpPolygon(ObjectId id, Transaction tr) : base(id, tr) {}

        public override NetTopologySuite.Geometries.Geometry feature
        {
            get
            {
                Polyline pl = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                List<NetTopologySuite.Geometries.Coordinate> verts = new List<NetTopologySuite.Geometries.Coordinate>();
                for (int i = 0; i < pl.NumberOfVertices; i++)
                {
                    Point3d p = pl.GetPoint3dAt(i);
                    verts.Add(new NetTopologySuite.Geometries.CoordinateZ(p.X, p.Y, p.Z));
                }
                // NTS rings must end exactly where they start, so the first vertex is appended
                // when the ends differ at all.
                if(pl.Closed &
                    verts[0].Distance(verts.Last()) > 0)
                {
                    // A copy of the first vertex closes the ring, so four corners become five
                    // coordinates.
                    verts.Add(new NetTopologySuite.Geometries.Coordinate(verts[0]));
                }
                return new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(verts.ToArray()));
            }
        }

        internal override Point3dCollection Coordinates
        {
            get
            {
                Polyline pl = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                Point3dCollection verts = new Point3dCollection();
                for (int i = 0; i < pl.NumberOfVertices; i++)
                {
                    Point3d p = pl.GetPoint3dAt(i);
                    verts.Add(p);
                }
                return verts;
            }
        }

        public override Point3d Centroid()
        {
            Point3d center = (Tr.GetObject(_id, OpenMode.ForRead) as Polyline).GeometricExtents.MinPoint;
            // Halfway between the extents corners: min (0,0) and max (10,4) give (5,2).
            return center + ((Tr.GetObject(_id, OpenMode.ForRead) as Polyline).GeometricExtents.MaxPoint - center) / 2.0;
        }
    }
}
