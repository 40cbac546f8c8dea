/*
 * Stores a GML node as text in an XRecord under the key "ZWGis" on a drawing object and reads it
 * back, all within the transaction given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
namespace ZWGIS
{
    class GMLXRecordDataStore : GMLDataStore
    {
        protected DBObject _store;
        protected XmlNode _data;
        protected ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;
        protected string key = "ZWGis";

        public GMLXRecordDataStore(DBObject store, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            _tr = tr;
            _store = store;
        }

        /// <summary>
        /// The node is parsed into an XElement to reformat it, then every prefixed namespace
        /// declaration is removed, e.g. &lt;a xmlns:gml="u" id="1"&gt; becomes &lt;a id="1"&gt;; a
        /// default xmlns="..." has no colon and stays.
        /// </summary>
        string ToString(XmlNode data)
        {
            System.Xml.Linq.XElement xelement = System.Xml.Linq.XElement.Parse(data.OuterXml);
            String XmlString = xelement.ToString();
            return System.Text.RegularExpressions.Regex.Replace(XmlString.Trim(), " xmlns:(.*?)=(\".*?\")", "");
        }

        /// <summary>
        /// Returns InvalidInput for a null node and CannotBeErasedByCaller when the store object or
        /// the transaction is missing; otherwise the text goes to ZWLibrary.XRecord.Append.
        /// </summary>
        public ErrorStatus Save(XmlNode data)
        {
            _data = data;
            if (_data == null)
                return ErrorStatus.InvalidInput;
            if (_store == null || _tr == null)
                return ErrorStatus.CannotBeErasedByCaller;
            ZWLibrary.XRecord.Append(_store, key, ToString(_data), _tr);

            return ErrorStatus.OK;
        }

        public string ReadText()
        {
            if (_store == null || _tr == null)
                throw new ArgumentNullException();
            List<string> data;
            ZWLibrary.XRecord.Read(_store, key, _tr, out data);
            // The pieces read from the XRecord are joined with no separator.
            return String.Join("", data.ToArray());
        }

        public bool HasData()
        {
            // A missing object or transaction counts as no data, where ReadText throws instead.
            if (_store == null || _tr == null)
                return false;
            return ZWLibrary.XRecord.Has(_store, key, _tr);
        }

    }
}
