/*
 * Converts the objects returned by ZWLibrary.SSGet.All between two projections, reusing the
 * fixed-list converter with its item list left null because ObjectsToConvert is overridden.
 */
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    public class DrawingProjectionConverter:FixedValuesObjectsCRCConverter
    {
        /// <summary>
        /// Source and Target stay null until they are set.
        /// </summary>
        public DrawingProjectionConverter() : base(null, null, null)
        { }

        public DrawingProjectionConverter(
            DotSpatial.Projections.ProjectionInfo source,
            DotSpatial.Projections.ProjectionInfo target) :
            base(null, source, target)
        { }

        public override ObjectIdCollection ObjectsToConvert
        {
            get { return ZWLibrary.SSGet.All(); }
        }

    }
}
