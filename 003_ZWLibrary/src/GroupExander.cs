/*
 * Drops a group's entry from the working database's group dictionary, using the caller's
 * transaction. The member entities are not touched here.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary {
    public static class GroupExander {
        public static void Explode(this Group group, Transaction tr) {
            Database db = HostApplicationServices.WorkingDatabase;
            var groupDict = tr.GetObject(db.GroupDictionaryId,OpenMode.ForWrite, false) as DBDictionary;
            if ( groupDict == null ) { 
                return;
            }
            groupDict.Remove(group.ObjectId);
        }
    }
}
