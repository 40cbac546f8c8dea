/*
 * Line wrapper that reads a Polyline through the shared transaction for each request and caches
 * nothing. It gives NTS line geometry with Z, the start, end and midpoint by length, the tangent
 * angle at a point, a centroid and the raw vertices. Label drawers use Start, End, MidPoint and
 * TangentAngleAt to place and turn text.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.Geometry;

using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    class ShpPolyLine : ShpEntity
    {
        public ShpPolyLine(ObjectId id, Transaction tr) : base(id, tr) {}

        public override NetTopologySuite.Geometries.Geometry feature
        {
            get
            {
                Polyline pl = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                NetTopologySuite.Geometries.Coordinate[] verts
                    = new NetTopologySuite.Geometries.Coordinate[pl.NumberOfVertices];
                // Each vertex keeps its Z in a CoordinateZ; only vertex positions are used, so arc
                // segments become straight chords.
                for (int i = 0; i < pl.NumberOfVertices; i++)
                {
                    Point3d p = pl.GetPoint3dAt(i);
                    verts[i] = new NetTopologySuite.Geometries.CoordinateZ(p.X, p.Y, p.Z);
                    
                }
                return new NetTopologySuite.Geometries.LineString(verts);
            }
        }

        public virtual Point3d Start
        {
            get
            {
                Polyline p = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                return p.GetPoint3dAt(0);
            }
        }

        public virtual Point3d End
        {
            get
            {
                Polyline p = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                // The last vertex index is NumberOfVertices - 1.
                return p.GetPoint3dAt(p.NumberOfVertices - 1);
            }
        }

        public virtual Point3d MidPoint
        {
            get
            {
                Polyline p = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
                double len = p.Length;
                // The midpoint is half the length along the polyline, not the vertex halfway
                // through the list.
                return p.GetPointAtDist(len * 0.5);
            }
        }

        public virtual double TangentAngleAt(Point3d px)
        {
            Polyline p = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
            Vector3d tangent = p.GetFirstDerivative(px);
            // Angle from the tangent to the X axis about Z, which is why the label drawer negates
            // it.
            double rotation = tangent.GetAngleTo(Vector3d.XAxis, Vector3d.ZAxis);
            return rotation;
        }

        public override Point3d Centroid()
        {
            Polyline p = Tr.GetObject(_id, OpenMode.ForRead) as Polyline;
            Point3d end = p.EndPoint;
            // The point halfway along the length up to EndPoint, for example 5 units along a
            // 10-unit line.
            double dist = p.GetDistAtPoint(end) * 0.5;
            return p.GetPointAtDist(dist);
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
    }
}
