// Stand-in for the outside WFS 2.0.0 servers: the feature types and features come from the data
// file features.gml, served in its own CRS (EPSG:2180) only; GetFeature returns those whose
// envelope meets the asked box.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Linq;

namespace GisServer
{
    public class Wfs
    {
        public static readonly XNamespace WfsNs = "http://www.opengis.net/wfs/2.0", Gml = "http://www.opengis.net/gml/3.2";
        public const string DefaultCrs = "urn:ogc:def:crs:EPSG::2180";
        readonly string _path;
        XElement _root;
        List<XElement> _features;

        public Wfs(string featuresPath) { _path = featuresPath; }

        /// <summary>The features of the data file (each member's element), read once.</summary>
        public List<XElement> Features
        {
            get
            {
                if (_features != null) return _features;
                _root = XDocument.Load(_path).Root;
                return _features = _root.Elements(Gml + "featureMember").Select(m => m.Elements().First()).ToList();
            }
        }

        /// <summary>The feature type's name with the data file's prefix, e.g. "gis:Budynek".</summary>
        string Name(XElement f)
        {
            string p = _root.GetPrefixOfNamespace(f.Name.Namespace);
            return string.IsNullOrEmpty(p) ? f.Name.LocalName : p + ":" + f.Name.LocalName;
        }

        /// <summary>The envelope of all gml:pos / gml:posList of the feature, in file axis order: {minA, minB, maxA, maxB}.</summary>
        public static double[] Envelope(XElement f)
        {
            double[] e = { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            foreach (var pos in f.Descendants().Where(d => d.Name == Gml + "pos" || d.Name == Gml + "posList"))
            {
                var n = pos.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                for (int i = 0; i + 1 < n.Length; i += 2)
                {
                    e[0] = Math.Min(e[0], n[i]); e[1] = Math.Min(e[1], n[i + 1]);
                    e[2] = Math.Max(e[2], n[i]); e[3] = Math.Max(e[3], n[i + 1]);
                }
            }
            return e;
        }

        public static Response Error(int status, string code, string locator, string text) => new Response
        {
            Status = status, ContentType = "text/xml; charset=utf-8",
            Body = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ows:ExceptionReport xmlns:ows=\"http://www.opengis.net/ows/1.1\" version=\"2.0.0\">\n" +
                $"  <ows:Exception exceptionCode=\"{code}\" locator=\"{locator}\"><ows:ExceptionText>{SecurityElement.Escape(text)}</ows:ExceptionText></ows:Exception>\n</ows:ExceptionReport>\n")
        };

        public Response Answer(Request req)
        {
            string request = req.Get("REQUEST", "");
            if (request.Equals("GetCapabilities", StringComparison.OrdinalIgnoreCase)) return Capabilities(req);
            if (request.Equals("GetFeature", StringComparison.OrdinalIgnoreCase)) return GetFeature(req);
            // DescribeFeatureType gets this error as well, though a WFS 2.0 server must support it
            // alongside GetCapabilities and GetFeature.
            return Error(400, "OperationNotSupported", "request", "REQUEST=" + request + " is not supported");
        }

        Response Capabilities(Request req)
        {
            string url = SecurityElement.Escape(req.BaseUrl + req.Path);
            string op(string name) => $@"
    <ows:Operation name=""{name}""><ows:DCP><ows:HTTP><ows:Get xlink:href=""{url}?""/></ows:HTTP></ows:DCP></ows:Operation>";
            string types = string.Concat(Features.Select(Name).Distinct().Select(n => $@"
    <FeatureType>
      <Name>{n}</Name>
      <Title>{n.Substring(n.IndexOf(':') + 1)}</Title>
      <DefaultCRS>{DefaultCrs}</DefaultCRS>
    </FeatureType>"));
            string ns = string.Concat(_root.Attributes().Where(a => a.Name.Namespace == XNamespace.Xmlns && a.Value != Gml.NamespaceName)
                                                  .Select(a => $" xmlns:{a.Name.LocalName}=\"{a.Value}\""));
            return Response.Xml($@"<?xml version=""1.0"" encoding=""UTF-8""?>
<WFS_Capabilities version=""2.0.0"" xmlns=""http://www.opengis.net/wfs/2.0"" xmlns:ows=""http://www.opengis.net/ows/1.1"" xmlns:xlink=""http://www.w3.org/1999/xlink""{ns}>
  <ows:ServiceIdentification>
    <ows:Title>GisServer test WFS</ows:Title>
    <ows:ServiceType>WFS</ows:ServiceType>
    <ows:ServiceTypeVersion>2.0.0</ows:ServiceTypeVersion>
  </ows:ServiceIdentification>
  <ows:OperationsMetadata>{op("GetCapabilities")}{op("GetFeature")}
  </ows:OperationsMetadata>
  <FeatureTypeList>{types}
  </FeatureTypeList>
</WFS_Capabilities>
");
        }

        Response GetFeature(Request req)
        {
            string[] asked = req.Get("TYPENAMES", "").Trim('(', ')').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (asked.Length == 0) return Error(400, "MissingParameterValue", "typeNames", "TYPENAMES is missing");
            var known = Features.Select(Name).Distinct().ToList();
            string unknown = asked.FirstOrDefault(a => !known.Any(k => k == a || k.EndsWith(":" + a)));
            if (unknown != null) return Error(400, "InvalidParameterValue", "typeNames", "Feature type '" + unknown + "' is not served");
            string srs = req.Get("SRSNAME", DefaultCrs);
            if (srs != DefaultCrs) return Error(400, "InvalidParameterValue", "srsName", "CRS '" + srs + "' is not served; only " + DefaultCrs + " is");
            IEnumerable<XElement> hits = Features.Where(f => asked.Any(a => Name(f) == a || Name(f).EndsWith(":" + a)));

            string bbox = req.Get("BBOX");
            if (bbox != null)
            {
                // A fifth, CRS part of BBOX is ignored, and the box is compared in the data file's
                // own axis order. In WFS 2.0, a BBOX given with a CRS is taken in that CRS.
                double[] b = Maps.Numbers(bbox, 4);
                if (b == null) return Error(400, "InvalidParameterValue", "bbox", "BBOX must be minx,miny,maxx,maxy[,crs]");
                hits = hits.Where(f => { double[] e = Envelope(f); return e[0] <= b[2] && e[2] >= b[0] && e[1] <= b[3] && e[3] >= b[1]; });
            }
            // COUNT and STARTINDEX are not read, so every match is returned and numberReturned
            // always equals numberMatched. WFS 2.0 lets a client page through results with these
            // parameters.
            var matched = hits.ToList();

            var fc = new XElement(WfsNs + "FeatureCollection",
                new XAttribute(XNamespace.Xmlns + "wfs", WfsNs), new XAttribute(XNamespace.Xmlns + "gml", Gml),
                _root.Attributes().Where(a => a.IsNamespaceDeclaration && a.Value != Gml.NamespaceName),
                new XAttribute("timeStamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")),
                new XAttribute("numberMatched", matched.Count), new XAttribute("numberReturned", matched.Count),
                matched.Select(f => new XElement(WfsNs + "member", new XElement(f))));
            return Response.Xml(new XDeclaration("1.0", "UTF-8", null) + "\n" + fc.ToString());
        }
    }
}
