/*
 * Places one map tile image in the drawing, positioned and sized by reprojecting the tile's
 * corners into the target projection. Insert uses the bottom-left corner as the insertion point
 * and the upper-left and bottom-right corners as extents, all passed through ReProjected, and
 * keeps the new raster in Map.
 */
using OSM;
using OSM.Leaflet;
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using NetTopologySuite.Geometries;
using GIS.CRC;
using GeoLibrary;
using DotSpatial.Projections;
using Library;
using Point = NetTopologySuite.Geometries.Point;

namespace ZW_OSM
{
    class OSM_TileInserter
    {
        TileFile _tile;
        ProjectionInfo Projection;
        public RasterImage Map;
        Transaction Tr;
        public OSM_TileInserter(TileFile tile, ZwSoft.ZwCAD.DatabaseServices.Transaction tr, DotSpatial.Projections.ProjectionInfo projection)
        {
            _tile = tile;
            Tr = tr;
            Projection = projection;
        }
        internal ErrorStatus Insert()
        {
            // A null tile file yields InvalidInput without touching the drawing, and Map stays
            // null.
            if (_tile is NullTileFile) return ErrorStatus.InvalidInput;
            ZWLibrary.Raster raster = new ZWLibrary.Raster(_tile.PathToInsert());
            Point bottomLeft = TilePositionReader.BottomLeft(_tile.Tile);
            Point reprojected = ReProjected(bottomLeft);
            Map = raster.Insert(reprojected.ToZWPoint(), Size(_tile.Tile), Tr);
            return ErrorStatus.Ok;
        }

        private Point ReProjected(Point px)
        {
            Point converted = PointConverter.Convert(px, DefaultProjection.Projection, Projection);
            // A NaN X from the direct conversion triggers a second attempt that goes from WGS84
            // through pseudo-Mercator to the target projection.
            if (double.IsNaN(converted.X))
            {
                converted = PointConverter.Convert(PointConverter.Convert(px, WGS84, WGS84PseudoMercator), WGS84PseudoMercator, Projection);
            }
            return converted;
        }
        private ProjectionInfo WGS84 => ProjectionInfo.FromEpsgCode(4326);
        private ProjectionInfo WGS84PseudoMercator => ProjectionInfo.FromEpsgCode(3857);
        private Extents2d Size(OSM.Leaflet.Tile tile)
        {
            Point BottomRight = ReProjected(TilePositionReader.BottomRight(tile));
            Point UpperLeft = ReProjected(TilePositionReader.UpperLeft(tile));
            // Extents2d takes min X, min Y, max X and max Y, so the left edge comes from the
            // upper-left corner and the bottom edge from the bottom-right one.
            return new Extents2d(UpperLeft.X, BottomRight.Y, BottomRight.X, UpperLeft.Y);
        }
    }
}
