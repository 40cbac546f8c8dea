/*
 * Narrows a set of object ids to those that ShpEntityFactory can turn into a SHP entity, reading
 * each through the given transaction; a null input gives null instead of an empty collection.
 */
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;


namespace ZWGIS.SHP
{
    public class Shp_Selector : IFilterable
    {
        ObjectIdCollection _all;
        Transaction _tr;

        public Shp_Selector(ObjectIdCollection items, Transaction tr)
        {
            _all = items;
            _tr = tr;
        }

        public ObjectIdCollection Filter()
        {
            if (_all == null) return null;
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (ObjectId id in _all)
                if (ShpEntityFactory.Create(id, _tr) != null)
                    result.Add(id);
            return result;
        }
    }
}
