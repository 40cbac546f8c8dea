/*
 * Creates an anonymous group from a set of entity ids in the working database's group dictionary,
 * inside the caller's transaction. The overloads without an out parameter reduce to the one that
 * also returns the new group's id. It returns InvalidObjectId when the dictionary cannot be
 * opened, and OK otherwise.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary {
    public class GroupCreator {
        public static ErrorStatus Join(ObjectIdCollection ids, Transaction tr) {
            
            ObjectId groupId;
            return Join(ids, tr, out groupId);
        }

        public static ErrorStatus Join(ObjectIdCollection ids, Transaction tr, out ObjectId groupId) {
            Database db = HostApplicationServices.WorkingDatabase;

            var groupDict = tr.GetObject(db.GroupDictionaryId,OpenMode.ForWrite, false) as DBDictionary;
            if ( groupDict == null ) {
                groupId = ObjectId.Null;
                return ErrorStatus.InvalidObjectId;
            }

            Group group = new Group();
            group.Append(ids);

            // The "*" key makes the dictionary generate an anonymous name, so each call adds its
            // own entry instead of replacing one. SetAt gives the group its ObjectId, which is why
            // groupId is read after it.
            groupDict.SetAt("*", group);
            groupId = group.ObjectId;
            tr.AddNewlyCreatedDBObject(group, true);
            return ErrorStatus.OK;
        }

        /// <summary>
        /// The entities must already be in the database, because their ObjectIds are what get
        /// grouped.
        /// </summary>
        public static ErrorStatus Join(System.Collections.Generic.List<Entity> entities, Transaction tr) {
            ObjectIdCollection ids = new ObjectIdCollection();
            entities.ForEach(n => {
                ids.Add(n.ObjectId);
            });            
            return Join(ids, tr);
        }
    }
}
