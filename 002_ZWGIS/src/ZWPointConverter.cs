/*
 * Converts a drawing point between projections by copying X, Y and Z into a NetTopologySuite
 * point, passing it to PointConverter.Convert, and copying the result back.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using System;
using System.Text;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    public class ZWPointConverter
    {
        public static Point3d Convert(Point3d px, ProjectionInfo source, ProjectionInfo target)
        {
            Point p = PointConverter.Convert(new Point(px.X, px.Y, px.Z), source, target);
            return new Point3d(p.X, p.Y, p.Z);
        }


    }
}
