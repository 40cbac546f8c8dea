/*
 * Collects the GML stored on the chosen items into one document and writes it to Path with
 * GMLWriter; set tr, Items and Path before calling either method.
 */
using System.Xml;
using GML;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWGIS
{
    public class GML_Exporter
    {
        public Transaction tr;
        public ObjectIdCollection Items;
        public string Path { get; set; }

        public void Evaluate()
        {
            GML_FeatureCollection_Reader r = new GML_FeatureCollection_Reader(this.Items, tr);
            XmlNode doc = r.AsXMLNode();
            // A null document means no items or a read failure that was already printed, so no
            // file is written.
            if (doc == null)
                return;
            GMLWriter w = new GMLWriter();
            w.Features = doc;
            w.Save(Path);
        }

        public bool AllItemsAreValid()
        {
            GML_FeatureCollection_Reader r = new GML_FeatureCollection_Reader(this.Items, tr);
            return r.AllItemsAreValid();
        }
    }
}
