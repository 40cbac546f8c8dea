/*
 * A list of shapefile entities built from selected object ids. It merges their attribute data
 * either into a DataTable with one row per entity or into one dictionary in which differing values
 * collapse to a "varies" text. ShpEntityFactory turns ids into entities. The constructor that
 * takes a transaction leaves that transaction to the caller and keeps entities without data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

public class ShpEntities : List<ShpEntity>
{
    public const string HANDLECOLUMN = "HANDLE";

    public ShpEntities()
    {
    }

    /// <summary>
    /// Reads each entity's data in its own transaction on the active document, which has ended
    /// when the constructor returns; entities without data are left out.
    /// </summary>
    public ShpEntities(ObjectIdCollection selected) : this()
    {
        using (var tr = Application.
            DocumentManager.MdiActiveDocument.Database.
            TransactionManager.StartTransaction())
        {
            init(selected, tr);
            RemoveAll(e => e.Data == null);
            tr.Commit();
        }
    }

    public ShpEntities(ObjectIdCollection selected, Transaction tr) : this()
    {
        init(selected, tr);
    }

    /// <summary>
    /// Builds a fresh collection on every read, in list order.
    /// </summary>
    internal ObjectIdCollection Ids
    {
        get
        {
            var i = new ObjectIdCollection();
            foreach (var e in this)
            {
                i.Add(e.Id);
            }

            return i;
        }
    }

    private void init(ObjectIdCollection selected, Transaction tr)
    {
        if (selected == null)
        {
            return;
        }

        foreach (var i in selected)
        {
            // An object that is no shapefile entity gives null and is left out.
            var entity = ShpEntityFactory.Create((ObjectId)i, tr);
            if (entity != null)
            {
                Add(entity);
            }
        }
    }

    public ShpEntities(ShpEntity ent) : this()
    {
        Add(ent);
    }

    public DataTable Table
    {
        get
        {
            // An empty list gives null rather than an empty table.
            if (Count == 0)
            {
                return null;
            }

            var table = new DataTable();

            // Added first, so it leads the columns.
            table.Columns.Add(HANDLECOLUMN);

            var pb = new ProgressBar(ZWGis_Text.Get("IDS_Processing"), Count);
            foreach (var ent in this)
            {
                pb.Step();
                if (ent.Data == null)
                {
                    continue;
                }

                foreach (var pair in ent.Data)
                {
                    // Columns are added as keys first appear, typed by the first value seen. Rows
                    // added earlier hold DBNull in a column added later.
                    if (!table.Columns.Contains(pair.Key))
                    {
                        table.Columns.Add(pair.Key, pair.Value.GetType());
                    }
                }

                var row = table.NewRow();
                ent.FillRow(ref row);
                table.Rows.Add(row);
            }

            pb.Stop();
            return table;
        }
    }

    internal Dictionary<string, object> Data
    {
        get
        {
            if (Count == 0)
            {
                return null;
            }

            var d = new Dictionary<string, object>();

            foreach (var ent in this)
            {
                if (ent == null || ent.Data == null)
                {
                    continue;
                }

                foreach (var pair in ent.Data)
                {
                    // The first value for each key is kept, and a later unequal value replaces it
                    // with the varies text. For example, A=1 then A=1 stays 1, while A=1 then A=2
                    // gives varies.
                    if (!d.ContainsKey(pair.Key))
                    {
                        d.Add(pair.Key, pair.Value);
                    }
                    else if (!d[pair.Key].Equals(pair.Value))
                    {
                        d[pair.Key] = ZWGis_Text.Get("IDS_Varies");
                    }
                }
            }

            return d;
        }
    }
}
