/*
 * Reads the GML text stored on one drawing object, or checks whether any is stored, through
 * GMLXRecordDataStore. Both methods use the virtual id, so a subclass can redirect them to another
 * object. Both print any exception and fall back to an empty or false result.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    public class GML_Entity_Reader
    {
        protected ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;
        ObjectId _id;

        public virtual ObjectId id
        {
            get { return _id; }
        }

        public GML_Entity_Reader(ObjectId id, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            _id = id;
            _tr = tr;
        }

        public string AsText()
        {
            try
            {
                if (!id.IsValid)
                    return "";

                // The false argument keeps erased objects from being opened.
                DBObject db = _tr.GetObject(id, OpenMode.ForRead, false);
                if (db == null)
                    return "";
                return new GMLXRecordDataStore(db, _tr).ReadText();
            }
            catch (Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e.Message);
            }
            return "";
        }

        internal bool IsGml()
        {
            try
            {
                if (!id.IsValid)
                    return false;
                DBObject db = _tr.GetObject(id, OpenMode.ForRead, false);
                if (db == null)
                    return false;
                return new GMLXRecordDataStore(db, _tr).HasData();
            }
            catch (Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e.Message);
            }
            return false;
        }
    }
}
