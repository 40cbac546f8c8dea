/*
 * Wraps one drawing entity that carries GIS attributes in its extended data and gives read, write
 * and export access to them. The "ZWGIS" xdata entry holds a string starting with "#" that names
 * the attribute table. That table name is then used as the xdata application name, under which
 * bracketed tag strings alternate with their values. Data parses that second entry once into a
 * cached dictionary, FillRow copies it into a shapefile row, and Update rewrites one tag's value
 * and clears the cache. Tablename, Data and Update open the entity through Tr, which the
 * two-argument constructor sets, while subclasses supply the geometry, centroid and coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZWLibrary;
using TransactionManager = ZwSoft.ZwCAD.DatabaseServices.TransactionManager;

namespace ZWGIS
{
    public class ShpEntity
    {
        /// <summary>
        /// Identifies the wrapped entity; subclasses open it through Tr to read their geometry.
        /// </summary>
        protected ObjectId _id;
        public ObjectId Id { get { return _id; } }
        /// <summary>
        /// Transaction used to open the entity; Update opens it for write, so the transaction must
        /// still be open and uncommitted at that point.
        /// </summary>
        public Transaction Tr;
        /// <summary>
        /// cache of GIS data
        /// </summary>
        private Dictionary<string, object> _data = null;
        /// <summary>
        /// Initialized by object Id
        /// </summary>
        /// <param name="id"></param>
        public ShpEntity(ObjectId id) { _id = id; }
        public ShpEntity(ObjectId id, Transaction tr) : this(id) { Tr = tr; }
        /// <summary>
        /// The base class returns the origin; ShpPoint, ShpPolyLine and ShpPolygon override it with
        /// real positions.
        /// </summary>
        public virtual Point3d Centroid() { return new Point3d(); }
        /// <summary>
        /// checks whether the entity has needed xdictionary entry
        /// </summary>
        /// <returns></returns>
        internal virtual bool IsInitialized()
        {
            // An entity counts as initialized when its id is set and it has a "ZWGIS" xdata entry;
            // whether that entry names a table is not checked here.
            if (_id.IsNull) return false;
            if (XData.Get(_id, "ZWGIS") == null) return false;
            return true;
        }
        /// <summary>
        /// GIS data - info, atributes
        /// </summary>
        public Dictionary<string, object> Data
        {
            get
            {
                // Attributes are parsed once and cached until Update changes them.
                if (_data != null) return _data;
                // The table name doubles as the xdata application name under which the attributes
                // are stored; Tablename gives null when none is found.
                string tableName = Tablename;
// retrieve it from extended data
                ResultBuffer rb = XData.Get(_id, tableName, Tr);
                // No xdata for the table gives null and leaves the cache unset, so the next read
                // tries again.
                if (rb == null) return null;
                _data = new Dictionary<string, object>();
                ResultBufferEnumerator rbe = rb.GetEnumerator();
                //first element should be app name
                rbe.MoveNext();
// first piece of data should be a tag
                while (rbe.MoveNext())
                {
                    // Only strings of the form [name] count as tags and other values between tags
                    // are skipped; for example "[ROAD]" followed by 12 becomes key ROAD with value
                    // 12.
                    if (isTag(rbe.Current))
                    {
                        object raw = rbe.Current.Value;
                        if (raw != null)
                        {
                            string tag = raw.ToString();
                            // remove braces
                            tag = tag.Replace("[", "");
                            tag = tag.Replace("]", "");
// add value following
                            rbe.MoveNext();
                            object val = rbe.Current.Value;
                            // Dictionary.Add throws on a repeated key, so each tag may appear once
                            // in the entry.
                            _data.Add(tag, val);
                        }
                    }
                }
                return _data;
            }
        }
        /// <summary>
        /// Fill attribute row for shapefile
        /// </summary>
        /// <param name="row"></param>
        internal void FillRow(ref System.Data.DataRow row)
        {
			row.BeginEdit();
            // Every cached attribute is written by its key, so the row's table needs a column for
            // each tag and one named HANDLE.
            Dictionary<string, object> info = Data;
            foreach(var pair in info)
            {
                row[pair.Key] = pair.Value;
            }
            row["HANDLE"] = new ZWObjectId(_id).Handle;
            row.EndEdit();
		}

        public object Value(string selectedAttribute)
        {
            // The dictionary indexer throws on an unknown attribute; a stored null becomes an
            // empty string and any other value its ToString text.
            object x = Data[selectedAttribute];
            if (x == null) return "";
            else return x.ToString();
        }

        public void Update(object tag, object newVal)
        {
            Entity ent = Tr.GetObject(_id, OpenMode.ForWrite) as Entity;
            string tableName = Tablename;
            // The whole table entry is read as an array, matching values are replaced in place,
            // and the array is written back as the entity's xdata.
            TypedValue[] array = XData.Get(_id, tableName).AsArray();
            for (int i = 0; i < array.Length; i++)
            {
                // A tag matches when it contains the bracketed name, so tag NAME matches "[NAME]",
                // and the new value goes into the slot right after it.
                if (isTag(array[i]) && (array[i].Value as string).Contains("[" + tag.ToString() + "]"))
                {
                    array[i + 1] = ZWGisData.asTypedValue(newVal);
                }
            }

            ResultBuffer buf = new ResultBuffer(array);
            ent.XData = buf;
            // Clearing the cache makes the next Data read parse the rewritten values.
            _data = null;
        }

        private bool isTag(TypedValue tv)
        {
            // A tag is a nonempty ASCII xdata string wrapped in square brackets.
            if (!ZWGisData.fits(tv, ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString)) return false;
            string val = tv.Value.ToString();
            if (string.IsNullOrEmpty(val)) return false;
            if (val.StartsWith("[") && val.EndsWith("]")) return true;
            else return false;
        }

        /// <summary>
        /// The base class has no geometry and returns null; subclasses build an NTS geometry from
        /// the entity.
        /// </summary>
        public virtual NetTopologySuite.Geometries.Geometry feature
        { get; }

        public List<string> Attributes
        {
            get
            {
                // Null when the entity has no attribute data; otherwise the keys in dictionary
                // order.
                if (Data == null) return null;
                List<string> _out = new List<string>();
                foreach(var pair in Data)
                {
                    _out.Add(pair.Key);
                }
                return _out;
            }
        }

        public string Tablename
        {
            get
            {
                try
                {
                    Tr.GetObject(_id, OpenMode.ForRead);
                    ResultBuffer rb = XData.Get(_id, "ZWGIS");
                    if (rb == null) return null;
                    ResultBufferEnumerator rbe = rb.GetEnumerator();
                    // skip dictionary appname
                    rbe.MoveNext();
                    // The first "#"-prefixed string after the app name names the table, with every
                    // '#' removed, so "#ROADS" gives ROADS.
                    while (rbe.MoveNext())
                    {
                        if (isTableName(rbe.Current))
                        {
                            return rbe.Current.Value.ToString().Replace("#", "");
                        }
                    }
                }
                catch (System.Exception e)
                {
                    ZWPrinter.Print(e);
                }
                // A failure while reading is printed and gives null, the same as a missing table
                // name.
                return null;
            }
        }

        /// <summary>
        /// Table names are nonempty ASCII xdata strings that start with '#'.
        /// </summary>
        private bool isTableName(TypedValue tv)
        {
            if (!ZWGisData.fits(tv, DxfCode.ExtendedDataAsciiString)) return false;
            string val = (tv.Value as string);
            if (string.IsNullOrEmpty(val)) return false;
            if (val.StartsWith("#")) return true;
            else return false;
        }

        /// <summary>
        /// The base class returns null; the polyline and polygon subclasses return their vertices.
        /// </summary>
        internal virtual ZwSoft.ZwCAD.Geometry.Point3dCollection Coordinates
        {
            get { return null; }
        }
    }
}
