/*
 * Keeps the schemas of an imported GML file in the drawing as text records under a fixed key. Save
 * writes one "key|value" line for each dictionary entry, and Read rebuilds a dictionary from those
 * lines.
 */
using GML;
using System;
using System.Collections.Generic;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Manage storage for schemas reffered in imported gml file in zw complatible with GIS namespace store class
    /// </summary>
    public class GML_ZWSchemasStore: GML_SchemasStore
    {
        private DataStore store;
        private readonly string key = "ZWGis_GML_Schemas";
        private readonly char SEPARATOR = '|';
        public GML_ZWSchemasStore(Transaction tr)
        {
            store = new XRecordInModelSpaceDataStore(tr, key);
        }

        public override void Save(Dictionary<string, string> schemas)
        {
            foreach (KeyValuePair<string,string> pair in schemas)
            {
                store.Append(pair.Key + SEPARATOR + pair.Value);
            }
        }

        public override Dictionary<string, string> Read()
        {
            List<string> lst;
            store.Read(out lst);
            Dictionary<string, string> result = new Dictionary<string, string>();
            lst.ForEach(s =>
            {
                // Only lines with exactly one separator are kept: "a|b" maps a to b, while "a|b|c"
                // is skipped. If a key appears more than once, its last value wins.
                string[] parts = s.Split(SEPARATOR);
                if(parts.Length == 2)
                {
                    result[parts[0]] = parts[1];
                }
            });
            return result;
        }
    }
}
