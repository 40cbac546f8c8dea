using System;
using NetTopologySuite.Geometries;

namespace OSM.Leaflet
{
    /// <summary>
    /// A slippy-map tile: column X from the west, row Y from the north, at a zoom level.
    /// </summary>
    public class Tile
    {
        public int X { get; }
        public int Y { get; }
        public int Zoom { get; }
        public Tile(int x, int y, int zoom)
        {
            X = x;
            Y = y;
            Zoom = zoom;
        }
        public override string ToString() => Zoom + "/" + X + "/" + Y;
    }

    public static class TilesFactory
    {
        /// <summary>
        /// The tile holding a position (longitude, latitude) at the zoom.
        /// </summary>
        public static Tile ByPosition(Point position, int zoom)
        {
            double n = Math.Pow(2, zoom);
            double lat = Library.AngleConverter.Deg2Rad(position.Y);
            int x = (int)Math.Floor((position.X + 180) / 360 * n);
            int y = (int)Math.Floor((1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * n);
            return new Tile(x, y, zoom);
        }
    }

    /// <summary>
    /// The corners of a tile as longitude and latitude.
    /// </summary>
    public static class TilePositionReader
    {
        public static Point UpperLeft(Tile tile) => Corner(tile.X, tile.Y, tile.Zoom);
        public static Point BottomLeft(Tile tile) => Corner(tile.X, tile.Y + 1, tile.Zoom);
        public static Point BottomRight(Tile tile) => Corner(tile.X + 1, tile.Y + 1, tile.Zoom);
        static Point Corner(int x, int y, int zoom)
        {
            double n = Math.Pow(2, zoom);
            return new Point(x / n * 360 - 180, Library.AngleConverter.Rad2Deg(Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / n)))));
        }
    }
}
