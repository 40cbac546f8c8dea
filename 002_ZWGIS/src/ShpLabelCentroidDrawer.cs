/*
 * Label drawer for points and polygons that places the text at the NTS centroid of the entity's
 * feature geometry, with no rotation.
 */
using System;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Places the label unrotated at the centroid of the feature.
    /// </summary>
    class ShpLabelCentroidDrawer : ShpLabelDrawer
    {
        public ShpLabelCentroidDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts):
            base(item, tr, opts)
        {
        }

        protected override Point3d Location()
        {
            NetTopologySuite.Geometries.Point p = _item.feature.Centroid;
            double z = p.Z;
            // A centroid without Z gives NaN, which becomes 0 for the MText location.
            if (Double.IsNaN(z)) z = 0;
            return new Point3d(p.X, p.Y, z);
        }

        public override double Rotation(Point3d px)
        {
            return 0.0d;
        }
    }
}
