using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using DotSpatial.Projections;

namespace WMS
{
    /// <summary>
    /// Everything a GetMap request is made of: the server and its version, the layers with their
    /// styles, the CRS, the range in that CRS and the image.
    /// </summary>
    public class WMS_SelectedParams
    {
        public WMSCapabilities Capabilities;
        public WMSLayers Layers;
        public WMSStyles Styles;
        public WMSEPSG_fixed CRS;
        public Library.BBox Range;
        public WMSPng Image;
    }

    /// <summary>
    /// A server's capabilities: Read asks the server for the layers (with their styles) and the
    /// CRS it offers.
    /// </summary>
    public class WMSCapabilities
    {
        public WMSServer Server;
        public WMS_Ver1_3_0 Version;
        public WMSLayers Layers = new WMSLayers();
        public List<string> CRS = new List<string>();

        public void Read()
        {
            XDocument doc;
            using (WebClient wc = new WebClient())
                doc = XDocument.Parse(wc.DownloadString(Server.Url + "?SERVICE=WMS&VERSION=" + Version + "&REQUEST=GetCapabilities"));
            XNamespace ns = Version.Namespace;
            // Only named layers can be asked for; the others just group them.
            Layers = new WMSLayers(doc.Descendants(ns + "Layer").Where(l => l.Element(ns + "Name") != null).Select(l => new WMSLayer((string)l.Element(ns + "Name"))
            {
                Title = (string)l.Element(ns + "Title"),
                Styles = l.Elements(ns + "Style").Select(s => (string)s.Element(ns + "Name")).ToList()
            }).ToArray());
            CRS = doc.Descendants(ns + "CRS").Select(c => c.Value.Trim()).Distinct().ToList();
        }
    }

    public class WMSServer
    {
        public string Url;

        public WMSServer(string url)
        {
            Url = url;
        }
    }

    /// <summary>
    /// WMS 1.3.0: its capabilities' XML namespace and the name of the CRS parameter.
    /// </summary>
    public class WMS_Ver1_3_0
    {
        public string Namespace => "http://www.opengis.net/wms";
        public string CRSKey => "CRS";
        public override string ToString() => "1.3.0";
    }

    /// <summary>
    /// A PNG image of the given size in pixels.
    /// </summary>
    public class WMSPng
    {
        public int Width;
        public int Height;
        public string Format => "image/png";
        public string Extension => ".png";

        public WMSPng(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class WMSLayer
    {
        public string Name { get; }
        public string Title { get; set; }
        /// <summary>
        /// The styles the server offers for the layer, and the one chosen; empty is the default.
        /// </summary>
        public List<string> Styles = new List<string>();
        public string Style = "";

        public WMSLayer(string name)
        {
            Name = name;
        }
    }

    public class WMSLayers : List<WMSLayer>
    {
        public WMSLayers(params WMSLayer[] layers) : base(layers)
        {
        }

        public override string ToString() => "LAYERS=" + string.Join(",", this.Select(l => l.Name));
    }

    /// <summary>
    /// One style a layer, in the layers' order; none asks for every layer's default.
    /// </summary>
    public class WMSStyles : List<string>
    {
        public WMSStyles(params string[] styles) : base(styles)
        {
        }

        public override string ToString() => "STYLES=" + string.Join(",", this);
    }

    /// <summary>
    /// The CRS of the request, given as its EPSG code under the version's parameter name.
    /// </summary>
    public class WMSEPSG_fixed
    {
        WMS_Ver1_3_0 _version;
        ProjectionInfo _projection;

        public WMSEPSG_fixed(WMS_Ver1_3_0 version, ProjectionInfo projection)
        {
            _version = version;
            _projection = projection;
        }

        public override string ToString() => _version.CRSKey + "=EPSG:" + _projection.AuthorityCode;
    }
}
