// Stand-in for the outside WMS 1.3.0 servers: capabilities list a few fixed layers; GetMap draws
// an image of the asked size from the asked box and layers.
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Security;

namespace GisServer
{
    public static class Wms
    {
        public static readonly string[][] Layers =
        {   // name, title
            new[] { "powiaty", "Counties" },
            new[] { "gminy", "Communes" },
            new[] { "dzialki", "Land parcels" },
            new[] { "budynki", "Buildings" },
        };
        public static readonly string[] Crs = { "EPSG:2180", "EPSG:4326", "EPSG:3857", "EPSG:2176", "EPSG:2177", "EPSG:2178", "EPSG:2179", "CRS:84" };

        public static Response Answer(Request req)
        {
            string request = req.Get("REQUEST", "");
            if (request.Equals("GetCapabilities", StringComparison.OrdinalIgnoreCase)) return Capabilities(req);
            if (request.Equals("GetMap", StringComparison.OrdinalIgnoreCase)) return GetMap(req);
            return Error("OperationNotSupported", "REQUEST=" + request + " is not supported");
        }

        /// <summary>A WMS service exception: status 200, as the real servers answer.</summary>
        public static Response Error(string code, string text) => Response.Xml(
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ServiceExceptionReport version=\"1.3.0\" xmlns=\"http://www.opengis.net/ogc\">\n" +
            $"  <ServiceException code=\"{code}\">{SecurityElement.Escape(text)}</ServiceException>\n</ServiceExceptionReport>\n");

        static Response Capabilities(Request req)
        {
            string url = SecurityElement.Escape(req.BaseUrl + req.Path);
            string crs = string.Concat(Crs.Select(c => $"\n      <CRS>{c}</CRS>"));
            string layers = string.Concat(Layers.Select(l => $@"
      <Layer queryable=""0"">
        <Name>{l[0]}</Name>
        <Title>{l[1]}</Title>
        <Style><Name>default</Name><Title>Default style of {l[1].ToLowerInvariant()}</Title></Style>
      </Layer>"));
            string op(string name, string formats) => $@"
      <{name}>{formats}
        <DCPType><HTTP><Get><OnlineResource xmlns:xlink=""http://www.w3.org/1999/xlink"" xlink:type=""simple"" xlink:href=""{url}?""/></Get></HTTP></DCPType>
      </{name}>";
            return Response.Xml($@"<?xml version=""1.0"" encoding=""UTF-8""?>
<WMS_Capabilities version=""1.3.0"" xmlns=""http://www.opengis.net/wms"" xmlns:xlink=""http://www.w3.org/1999/xlink"">
  <Service>
    <Name>WMS</Name>
    <Title>GisServer test WMS</Title>
    <Abstract>Local stand-in map service; every map is drawn from its request.</Abstract>
    <OnlineResource xlink:type=""simple"" xlink:href=""{url}""/>
    <MaxWidth>8192</MaxWidth>
    <MaxHeight>8192</MaxHeight>
  </Service>
  <Capability>
    <Request>{op("GetCapabilities", "\n        <Format>text/xml</Format>")}{op("GetMap", "\n        <Format>image/png</Format>")}
    </Request>
    <Exception><Format>XML</Format></Exception>
    <Layer>
      <Title>GisServer layers</Title>{crs}
      <EX_GeographicBoundingBox>
        <westBoundLongitude>14.1</westBoundLongitude><eastBoundLongitude>24.2</eastBoundLongitude>
        <southBoundLatitude>49.0</southBoundLatitude><northBoundLatitude>54.9</northBoundLatitude>
      </EX_GeographicBoundingBox>
      <BoundingBox CRS=""EPSG:2180"" minx=""125000"" miny=""140000"" maxx=""780000"" maxy=""890000""/>
      <BoundingBox CRS=""EPSG:4326"" minx=""49.0"" miny=""14.1"" maxx=""54.9"" maxy=""24.2""/>{layers}
    </Layer>
  </Capability>
</WMS_Capabilities>
");
        }

        static Response GetMap(Request req)
        {
            string[] layers = req.Get("LAYERS", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (layers.Length == 0) return Error("MissingOrInvalidParameter", "LAYERS is missing");
            string unknown = layers.FirstOrDefault(n => !Layers.Any(l => l[0] == n));
            if (unknown != null) return Error("LayerNotDefined", "Layer '" + unknown + "' is not defined");
            string crs = req.Get("CRS", "");
            if (!Crs.Contains(crs, StringComparer.OrdinalIgnoreCase)) return Error("InvalidCRS", "CRS '" + crs + "' is not supported");
            string format = req.Get("FORMAT", "image/png").ToLowerInvariant();
            if (format != "image/png") return Error("InvalidFormat", "FORMAT '" + format + "' is not supported");
            // For EPSG:4326, WMS 1.3.0 puts latitude first in BBOX, but this stub draws the first
            // axis across the image for every CRS. Such a map therefore has latitude running
            // across instead of longitude.
            double[] b = Maps.Numbers(req.Get("BBOX"), 4);
            if (b == null || b[2] <= b[0] || b[3] <= b[1]) return Error("MissingOrInvalidParameter", "BBOX must be minx,miny,maxx,maxy");
            int w = req.Int("WIDTH", 0), h = req.Int("HEIGHT", 0);
            if (w < 1 || h < 1 || w > 8192 || h > 8192) return Error("MissingOrInvalidParameter", "WIDTH and HEIGHT must be 1..8192");
            string caption = $"{string.Join(",", layers)} [{req.Get("STYLES", "default")}]\n{crs}\n{req.Get("BBOX")}";
            // STYLES only reaches the caption, and TRANSPARENT and BGCOLOR are not read, so the
            // image is always an opaque 24-bit picture. A real WMS gives a transparent background
            // when TRANSPARENT=TRUE is asked for a PNG.
            byte[] body = Maps.Image(w, h, Maps.Tint(string.Join(",", layers)), g => Maps.Grid(g, w, h, b[0], b[1], b[2], b[3], caption), ImageFormat.Png);
            return Maps.Png(body);
        }
    }
}
