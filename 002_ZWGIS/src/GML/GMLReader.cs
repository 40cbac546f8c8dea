using System;
using System.Collections.Generic;
using System.Xml;

namespace GML
{
    /// <summary>
    /// Reads a GML file: its feature members, the namespaces it declares and the schemas its root
    /// names in xsi:schemaLocation.
    /// </summary>
    public class GMLReader
    {
        XmlDocument _doc;

        public GMLReader(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public void Read()
        {
            _doc = new XmlDocument();
            _doc.Load(Path);
        }

        public XmlNodeList Features => _doc.DocumentElement.SelectNodes(GML_Constants.MembersXPath);

        public XmlNamespaceManager Namespaces => XML_NamespacesReader.NameSpaces(_doc);

        /// <summary>
        /// Namespace → schema location, from the pairs of xsi:schemaLocation.
        /// </summary>
        public Dictionary<string, string> Schemas
        {
            get
            {
                Dictionary<string, string> schemas = new Dictionary<string, string>();
                string[] parts = _doc.DocumentElement.GetAttribute("schemaLocation", GML_Constants.XsiNamespace)
                    .Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i + 1 < parts.Length; i += 2)
                    schemas[parts[i]] = parts[i + 1];
                return schemas;
            }
        }
    }
}
