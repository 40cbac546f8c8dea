using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GML
{
    /// <summary>
    /// Keeps the namespaces of imported GML, one "prefix|location" text each, so that the stored
    /// features can be written out again.
    /// </summary>
    public abstract class GML_NamespaceStore
    {
        private const char SEPARATOR = '|';

        public abstract void Save(string prefix, string location);

        public abstract List<string> readData();

        public void Save(XmlNamespaceManager namespaces)
        {
            foreach (string prefix in namespaces)
                Save(prefix, namespaces.LookupNamespace(prefix));
        }

        public void Read(out XmlNamespaceManager namespaces)
        {
            namespaces = new XmlNamespaceManager(new NameTable());
            foreach (string txt in readData())
            {
                int i = txt.IndexOf(SEPARATOR);
                namespaces.AddNamespace(txt.Substring(0, i), txt.Substring(i + 1));
            }
        }

        protected bool PrefixIsForbiden(string prefix)
        {
            return Config.Namespaces.ForbiddenPrefixes.Contains(prefix);
        }

        protected string AsTxt(string prefix, string location)
        {
            return prefix + SEPARATOR + location;
        }
    }

    /// <summary>
    /// Keeps the schema locations (namespace → location) of imported GML.
    /// </summary>
    public abstract class GML_SchemasStore
    {
        public abstract void Save(Dictionary<string, string> schemas);

        public abstract Dictionary<string, string> Read();
    }
}
