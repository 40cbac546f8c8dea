using System.Globalization;
using System.Text.RegularExpressions;
using NetTopologySuite.Geometries;

namespace OSM.MapService
{
    /// <summary>
    /// Map links in the form of openstreetmap.org: "…#map=ZOOM/LATITUDE/LONGITUDE", with
    /// "&amp;layers=H" for the humanitarian layer; the tile server of a layer comes from the settings.
    /// </summary>
    public static class LinkFactory
    {
        static readonly Regex Map = new Regex(@"map=([\d.]+)/(-?[\d.]+)/(-?[\d.]+)");
        static readonly Regex Layer = new Regex(@"layers=(\w)");
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static OSM_Params Params(string link)
        {
            Match map = Map.Match(link);
            Match layer = Layer.Match(link);
            var result = new OSM_Params(OSM_Config.Config.AsString("TileServer." + (layer.Success ? layer.Groups[1].Value : "M")));
            result.Add(new ZoomParam(double.Parse(map.Groups[1].Value, Inv)));
            result.Add(new CenterParam(new Point(double.Parse(map.Groups[3].Value, Inv), double.Parse(map.Groups[2].Value, Inv))));
            return result;
        }

        public static string ReplaceCenter(string link, Point center)
            => Map.Replace(link, m => "map=" + m.Groups[1].Value + "/" + center.Y.ToString("0.#####", Inv) + "/" + center.X.ToString("0.#####", Inv));
    }
}
