using GML;
using System.Collections.Generic;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Manager of namespaces storage for imported gml file in zw complatible with GIS namespace store class
    /// </summary>
    class GML_ZWNamespaceStore:GML_NamespaceStore
    {
        private DataStore store;
        private readonly string key = "ZWGis_GML_Namespaces";
        internal GML_ZWNamespaceStore(Transaction tr)
        {
            store = new XRecordInModelSpaceDataStore(tr, key);
        }
        public override void Save(string prefix,string location)
        {
            // Forbidden prefixes are skipped silently and are never stored.
            if (PrefixIsForbiden(prefix))
            {
                return;
            }

            string txt = AsTxt(prefix, location);
            // Appends rather than replaces, so repeated imports accumulate entries under the same
            // record key.
            store.Append(txt);
        }

        public override List<string> readData()
        {

            List<string> lst;
            store.Read(out lst);
            return lst;
        }
    }
}
