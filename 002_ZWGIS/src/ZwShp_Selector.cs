/*
 * Runs a DataTable filter expression over object attribute rows. It returns the matching objects,
 * rebuilt from each row's HANDLE column.
 */
using System.Data;

using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;

namespace ZWGIS
{
    public class ZwShp_Selector
    {
        public DataTable Table;

        public ZwShp_Selector(DataTable table)
        {
            Table = table;
        }

        public ZwShp_Selector(ObjectIdCollection items)
        {
            Table = new ShpEntities(items).Table;
        }

        public ObjectIdCollection Select(string query)
        {
            // A null query or a missing table gives null. A query that matches nothing gives an
            // empty collection.
            if (query == null) return null;
            if (Table == null) return null;
            // Uses DataTable filter syntax, such as NAME = 'A'; an invalid expression throws here.
            var rows = Table.Select(query);
            var result = new ObjectIdCollection();
            foreach (DataRow row in rows)
            {
                var id = new ZWObjectId(row["HANDLE"].ToString());
                result.Add(id.Id);
            }
            return result;
        }
    }
}
