using System.Globalization;
using NetTopologySuite.Geometries;

namespace OSM
{
    /// <summary>
    /// A static map of the area between two corners (longitude, latitude) from the static-map
    /// service named in the settings, 1024 pixels wide and as high as the area's proportion.
    /// </summary>
    public class Geoapify_Request
    {
        const int Width = 1024;
        readonly Point _min;
        readonly Point _max;
        public Geoapify_Request(Point min, Point max)
        {
            _min = min;
            _max = max;
        }
        public string Query()
        {
            OSM_Config config = OSM_Config.Config;
            int height = (int)(Width * (_max.Y - _min.Y) / (_max.X - _min.X));
            return string.Format(CultureInfo.InvariantCulture, "{0}?style=osm-carto&width={1}&height={2}&area=rect:{3},{4},{5},{6}&apiKey={7}",
                config.AsString("StaticMapAddress"), Width, height, _min.X, _min.Y, _max.X, _max.Y, config.AsString("StaticMapKey"));
        }
    }
}
