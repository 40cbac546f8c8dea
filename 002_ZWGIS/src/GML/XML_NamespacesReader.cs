using System.Xml;
using System.Xml.Linq;

namespace GML
{
    /// <summary>
    /// The prefixed namespaces declared on a node, its ancestors and its descendants (for a
    /// document: on all its elements).
    /// </summary>
    public static class XML_NamespacesReader
    {
        public static XmlNamespaceManager NameSpaces(XmlNode node)
        {
            XmlNamespaceManager nsm = new XmlNamespaceManager(new NameTable());
            foreach (XmlNode element in node.SelectNodes("ancestor-or-self::*|descendant::*"))
                foreach (XmlAttribute a in element.Attributes)
                    if (a.Prefix == "xmlns")
                        nsm.AddNamespace(a.LocalName, a.Value);
            return nsm;
        }
    }

    /// <summary>
    /// XElement as the DOM that the drawers read.
    /// </summary>
    public static class XElementExtensions
    {
        public static XmlNode ToXmlNode(this XElement element)
        {
            XmlDocument doc = new XmlDocument();
            using (XmlReader reader = element.CreateReader())
                doc.Load(reader);
            return doc;
        }

        public static XmlNamespaceManager NamespaceManager(this XElement element)
        {
            return XML_NamespacesReader.NameSpaces(element.ToXmlNode());
        }
    }
}
