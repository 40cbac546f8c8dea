using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace WFS
{
    /// <summary>
    /// The WFS 2.0 requests of an import: the server's feature types (GetCapabilities), and
    /// GetFeature of one type inside an area, in the area's coordinate system, saved as a GML file.
    /// </summary>
    public class WFS_Import_Model
    {
        static readonly XNamespace Wfs = "http://www.opengis.net/wfs/2.0";

        public string Server { get; set; }
        public string FeatureType { get; set; }
        public WFS_Area Area { get; set; }
        /// <summary>
        /// The server gives its coordinates Y (northing) first.
        /// </summary>
        public bool Inverted { get; set; }

        public List<string> FeatureTypes()
        {
            using (WebClient client = new WebClient())
            using (Stream capabilities = client.OpenRead(Url("GetCapabilities")))
                return XDocument.Load(capabilities).Descendants(Wfs + "FeatureType").Select(t => (string)t.Element(Wfs + "Name")).ToList();
        }

        public string Request => Url("GetFeature") + "&TYPENAMES=" + FeatureType + "&SRSNAME=" + Area.SrsName + "&BBOX=" + Area.BBox(Inverted);

        /// <summary>
        /// Saves the features to a new file in the temporary folder and gives its path.
        /// </summary>
        public string Download()
        {
            string path = Path.Combine(Path.GetTempPath(), "WFS_" + Guid.NewGuid().ToString("N") + ".gml");
            using (WebClient client = new WebClient())
                client.DownloadFile(Request, path);
            return path;
        }

        string Url(string request) => Server + "?SERVICE=WFS&VERSION=2.0.0&REQUEST=" + request;
    }
}
