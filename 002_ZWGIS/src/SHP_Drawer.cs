/*
 * Abstract base for drawers that each hold one shapefile part range, implement Draw for it and
 * expose an entity through Drawn.
 */
using DotSpatial.Data;
using DotSpatial.Projections;
using GIS;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    abstract class SHP_Drawer
    {
        protected PartRange _part;

        public abstract void Draw();

        public SHP_Drawer(PartRange part)
        {
            _part = part;
        }

        public Entity Drawn { get; internal set; }
    }
}
