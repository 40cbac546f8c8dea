/*
 * Groups selected shapefile entities by the table their data belongs to and merges their
 * attributes across all groups for display. The constructor builds each entity through
 * ShpEntityFactory and drops ids that give no entity or no table name. Data first lists every
 * column of each group's table with an empty value, then fills in values from each group's merged
 * Data. Values that conflict turn into the varies text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

public class ShpEntitiesByTableName : Dictionary<string, ShpEntities>
{
    public ShpEntitiesByTableName()
    {
    }

    public ShpEntitiesByTableName(ObjectIdCollection ids, Transaction tr)
    {
        // ids must not be null, because its count is read for the progress bar before the loop.
        var pb = new ProgressBar(ZWGis_Text.Get("IDS_EntitesSplitByTable_Processing"), ids.Count);
        foreach (ObjectId id in ids)
        {
            pb.Step();
            var ge = ShpEntityFactory.Create(id, tr);
            if (ge == null)
            {
                continue;
            }

            var tableName = ge.Tablename;
            if (string.IsNullOrEmpty(tableName))
            {
                continue;
            }

            // The first entity of a table starts a new group and later ones are appended, so each
            // group keeps selection order.
            if (Keys.Contains(tableName))
            {
                this[tableName].Add(ge);
            }
            else
            {
                Add(tableName, new ShpEntities(ge));
            }
        }

        pb.Stop();
    }

    public List<string> TablesNames
    {
        get
        {
            var s = new List<string>();
            foreach (var i in this)
            {
                s.Add(i.Key);
            }

            return s;
        }
    }

    public int AllItemsCount
    {
        get
        {
            var c = 0;
            foreach (var pair in this)
            {
                c += pair.Value.Count;
            }

            return c;
        }
    }

    internal ObjectIdCollection Ids
    {
        get
        {
            var s = new ObjectIdCollection();
            foreach (var pair in this)
            {
                foreach (ObjectId id in pair.Value.Ids)
                {
                    s.Add(id);
                }
            }

            return s;
        }
    }

    public Dictionary<string, object> Data
    {
        get
        {
            var d = new Dictionary<string, object>();

            foreach (var name in TablesNames)
            {
                var v = new ShpTables().Get(name);
                // A table erased since the selection has no columns left to show.
                if (v == null)
                {
                    continue;
                }

                foreach (DataColumn c in v.Columns)
                {
                    // An empty string marks a column that has no value yet, and the loop below
                    // treats empty as unset.
                    d[c.ColumnName] = "";
                }
            }

            foreach (var pair in this)
            {
                if (pair.Value == null)
                {
                    continue;
                }

                // Groups built by the constructor hold at least one entity, so their Data is a
                // dictionary, not null.
                foreach (var it in pair.Value.Data)
                {
                    // A key missing from its table's column list (a field renamed since) is shown too.
                    d.TryGetValue(it.Key, out var s);
                    // A missing or empty entry takes the value. For example, NAME starts as "",
                    // becomes A from one group, and becomes varies if another group has B. An
                    // empty value from one group is therefore replaced rather than reported as
                    // varying.
                    if (string.IsNullOrEmpty(s?.ToString()))
                    {
                        d[it.Key] = it.Value;
                    }
                    else if (!s.Equals(it.Value))
                    {
                        d[it.Key] = ZWGis_Text.Get("IDS_Varies");
                    }
                }
            }

            return d;
        }
    }
}
