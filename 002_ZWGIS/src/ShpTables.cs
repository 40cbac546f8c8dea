/*
 * Lists the tables defined in the drawing and loads their schemas. Names keeps every registered
 * name that starts with "ZWGIS#", strips the prefix and skips empty remainders. It returns null
 * when no names are registered at all, but an empty list when none match. Tables reads each schema
 * under one transaction and drops names that have no stored record, and Get searches that list.
 */
using System.Collections.Generic;
using System.Data;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    public class ShpTables
    {
        public List<string> Names
        {
            get
            {
                var n = ZWLibrary.XDatas.Names;
                if(n.Count == 0) return null;

                var source = new List<string>();

                foreach (var tab in n)
                    if(tab.StartsWith("ZWGIS#"))
                    {
                        // "ZWGIS#roads" gives "roads", while a bare "ZWGIS#" is skipped.
                        var name = tab.Substring("ZWGIS#".Length);
                        if(!string.IsNullOrEmpty(name)) source.Add(name);
                    }

                return source;
            }
        }

        public List<DataTable> Tables
        {
            get
            {
                var t = new List<DataTable>();

                // --- start transaction
                var manager = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
                var tr = manager.StartTransaction();
                using (tr)
                {
                    // --- read existing tables
                    foreach (string name in this.Names)
                    {
                        var table = ShpTableReader.Read(name,tr);
                        if(table != null) t.Add(table.Table);
                    }
                    tr.Commit();
                }

                return t;
            }
        }

        public DataTable Get(string selectedTableName)
        {
            if (!Names.Contains(selectedTableName)) return null;

            // Each call reloads every table's schema, not only the one requested.
            foreach (DataTable table in Tables)
            {
                if(table.TableName ==  selectedTableName) return table;
            }
            return null;
        }
    }
}
