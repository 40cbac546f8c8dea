/*
 * Wraps either a feature's XML node or a single drawn object id, and reports whether it has drawn
 * objects.
 */
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    internal class GML_Entity
    {
        internal ObjectIdCollection Drawn = new ObjectIdCollection();

        internal GML_Entity(XmlNode node)
        {
            asXML = node;
        }

        internal GML_Entity(ObjectId item)
        {
            Drawn.Add(item);
        }

        internal XmlNode asXML { get; }

        internal bool IsInitialized()
        {
            // An entity built from XML has no ids, so it counts as uninitialized; it is
            // initialized only when it has ids and each one is valid.
            if (Drawn.Count == 0)
                return false;
            foreach (ObjectId item in Drawn)
            {
                if (!item.IsValid)
                    return false;
            }
            return true;
        }
    }
}
