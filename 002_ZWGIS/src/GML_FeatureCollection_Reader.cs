/*
 * Gathers the GML text stored on a set of objects into one document built by GML_DocZWBuilder.
 * Each id is resolved through GML_Feature_Reader to its group when it has one. Ids already covered
 * are tracked so that a grouped feature is added once.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS
{
    public class GML_FeatureCollection_Reader
    {
        protected ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;
        protected ObjectIdCollection _ids = new ObjectIdCollection();
        ObjectIdCollection _checked = new ObjectIdCollection();

        public GML_FeatureCollection_Reader(ObjectIdCollection ids, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            // The given ids are copied into a collection owned by this reader.
            _ids.Add(ids);
            _tr = tr;
        }

        protected virtual global::GML.GMLDocBuilder Builder
        {
            get { return new GML_DocZWBuilder(_tr); }
        }

        public System.Xml.XmlNode AsXMLNode()
        {
            if ((_ids == null) || (_ids.Count == 0))
                return null;
            // Any exception while reading or adding a feature is printed and drops the whole
            // document, so null is returned.
            try
            {
                global::GML.GMLDocBuilder docBuilder = this.Builder;
                foreach (object item in _ids)
                {
                    String f = this.asXML((ObjectId)item);
                    if (!string.IsNullOrEmpty(f))
                        docBuilder.AddFeature(f);
                }
                return docBuilder.AsDocument();
            }
            catch (System.Exception e)
            {
                ZWPrinter.Print(e.Message);
            }
            return null;
        }

        internal bool AllItemsAreValid()
        {
            // An empty set counts as not valid, and the check stops at the first item with no
            // stored GML.
            if ((_ids == null) || (_ids.Count == 0))
                return false;
            foreach (object item in _ids)
            {
                GML_Feature_Reader reader = new GML_Feature_Reader((ObjectId)item, _tr);
                if (!reader.IsGml())
                    return false;
            }
            return true;
        }

        string asXML(ObjectId id)
        {
            // Example: ids A and B belong to group G; A returns G's text and marks both members,
            // so B then returns an empty string and AsXMLNode skips it.
            if (_checked.Contains(id))
                return "";
            GML_Feature_Reader reader = new GML_Feature_Reader(id, _tr);
            String XmlStr = reader.AsText();
            // reader.id is the group id when the object is in one group, so this cast tells
            // grouped objects apart from single ones.
            Group g = _tr.GetObject(reader.id, OpenMode.ForRead) as Group;
            if (g != null)
            {
                ObjectId[] ids = g.GetAllEntityIds();
                _checked.Add(ids);
                return XmlStr;
            }
            _checked.Add(id);
            return XmlStr;
        }
    }
}
