/*
 * Finds the groups that contain an entity by scanning the entity's persistent reactors for Group
 * objects. The overloads accept an id, an entity or a collection of ids, and the collection form
 * merges the results. Everything is opened read-only in the caller's transaction.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary {
    public class GroupReader {
        public static ObjectIdCollection GetGroups(ObjectId id, Transaction trans) {
            Entity ent = trans.GetObject( id, OpenMode.ForRead ) as Entity;
            // Ids that are not entities give an empty result instead of an error.
            if ( ent == null ) { return new ObjectIdCollection(); }
            return GetGroups( ent, trans );
        }

        public static ObjectIdCollection GetGroups(Entity Ent, Transaction trans) {
            ObjectIdCollection groups = new ObjectIdCollection();

            ObjectIdCollection reactors = Ent.GetPersistentReactorIds();
            if ( reactors == null ) { return groups; }

            foreach ( ObjectId id in reactors ) {
                id.GetObject( OpenMode.ForRead );
                DBObject obj = trans.GetObject( id, OpenMode.ForRead, false );
                if ( obj is Group ) {
                    Group grp = obj as Group;
                    groups.Add( grp.ObjectId );
                }
            }
            return groups;
        }

        public static ObjectIdCollection GetGroups(ObjectIdCollection ids, Transaction trans) {
            ObjectIdCollection idc = new ObjectIdCollection();
            foreach ( var id in ids ) {
                var groups = GetGroups( (ObjectId)id, trans );
                foreach(ObjectId groupid in groups) {
                    // Contains keeps a group that is shared by several of the entities listed only
                    // once.
                    if(!idc.Contains(groupid)) {idc.Add(groupid);}
                }
            }
            return idc;
        }
    }
}
