/*
 * Extension methods copy X and Y between NetTopologySuite points and ZwCAD 2D and 3D points;
 * converting from a Point3d drops its Z.
 */
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.Geometry;

namespace GeoLibrary
{
    public static class GeoPointConverter
    {
        public static Point2d ToZWPoint(this Point px)
        { return new Point2d(px.X, px.Y); }

        public static Point ToGeoPoint(this Point3d px)
        { return new Point(px.X, px.Y); }
        public static Point ToGeoPoint(this Point2d px)
        { return new Point(px.X, px.Y); }
    }
}
