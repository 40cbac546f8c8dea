/*
 * Checks that drawing a fixed request produces a centre tile with the expected extents. The suite
 * registers the test type. The test draws in Initialize, checks in Evaluate and erases in
 * Finalize, all in one transaction that is committed only at the end.
 */
using Library;
using NetTopologySuite.Geometries;
using System;
using ZW_OSM;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWTests;
using Point = NetTopologySuite.Geometries.Point;

namespace ZW_OSM.Tests.OSM
{
    class OSM_TestSuite : T_TestSuite
    {
        public OSM_TestSuite()
        {
            _tests.Add(typeof(OSM_ZWMapInserter_Test));
        }
    }

    #region MapInserter
    class OSM_ZWMapInserter_Test : T_TestCase
    {
        private global::OSM.OSM_Params Request
        {
            get
            {
                // Zoom 12 and a fixed centre point give a known centre tile, whose bounds the
                // assertions in Evaluate check.
                var data = new global::OSM.OSM_Params("http://203.0.113.10/hot");
                data.Add(new global::OSM.ZoomParam(12));
                data.Add(new global::OSM.CenterParam(new Point(19.03878, 49.81212)));
                return data;
            }
        }
        ObjectIdCollection _map;
        public override ErrorStatus Initialize()
        {
            startTransaction();
            // EPSG:3857 is passed as the target projection for reprojecting the tile corners.
            DotSpatial.Projections.ProjectionInfo projection = DotSpatial.Projections.ProjectionInfo.FromEpsgCode(3857);
            OSM_ZWMapInserter inserter = new OSM_ZWMapInserter(Request, projection, tr);
            inserter.Draw();
            _map = inserter.Drawn;
            return ErrorStatus.Ok;
        }
        public override void Evaluate()
        {
            // Index 4 is the centre tile; it relies on every tile having succeeded.
            int mapNumber = 4;
            Extents3d extents = (tr.GetObject(_map[mapNumber], OpenMode.ForRead) as Entity).GeometricExtents;
            ZWAssert.Equals(extents.MinPoint.X, 18.984375, 0.00001);
            ZWAssert.Equals(extents.MinPoint.Y, 49.781264, 0.00001);
            // The tolerances on the max corner are looser than those on the min corner, down to
            // 0.01 for Y.
            ZWAssert.Equals(extents.MaxPoint.X, 19.0718800, 0.001);
            ZWAssert.Equals(extents.MaxPoint.Y, 49.8383800, 0.01);
        }
        public override ErrorStatus Finalize()
        {
            EraseDrawn();
            tr.Commit();
            return ErrorStatus.Ok;
        }
    }
    #endregion
}
