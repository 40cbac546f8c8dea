using System.Xml;

namespace GML
{
    /// <summary>
    /// Writes a feature collection document to a file.
    /// </summary>
    public class GMLWriter
    {
        public XmlNode Features { get; set; }

        public void Save(string path)
        {
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
                Features.WriteTo(writer);
        }
    }
}
