/*
 * Builds source and target projections from EPSG codes with DotSpatial and hands them, with the
 * given objects, to the fixed-list converter.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    public class TestCRCConverter : FixedValuesObjectsCRCConverter
    {
        public TestCRCConverter(ObjectIdCollection items, int sourceCode, int targetCode) : 
            base(items,
            ProjectionInfo.FromEpsgCode(sourceCode),
            ProjectionInfo.FromEpsgCode(targetCode))
        {
        }

    }
}
