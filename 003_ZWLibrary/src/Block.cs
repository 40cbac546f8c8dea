/*
 * Wraps one block reference's ObjectId and edits it: exploding it into separate entities, erasing
 * it, reading or writing attribute values by tag, and checking whether it is dynamic. Explode and
 * Erase each come in two forms: one works inside the caller's transaction and leaves the commit to
 * the caller, the other starts and commits its own transaction on the active document's database.
 * The attribute methods always use the caller's transaction. The id is only stored at
 * construction; nothing checks that it names a BlockReference until a method opens and casts it.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary {
    public class Block {
        private ObjectId _id;

        public Block(ObjectId id) {
            _id = id;
        }

        public Block(BlockReference reference) {
            _id = reference.ObjectId;
        }
        
        /// <summary>
        /// IsValid is false for ObjectId.Null. Only the Erase overloads check this before opening
        /// _id; every other method opens it directly.
        /// </summary>
        internal bool IsInitialized() {
            if ( !_id.IsValid ) { return false; }
            return true;
        }

        /// <summary>
        /// The new entities go into the record that owns the reference, which may be model space, a
        /// layout or another block definition. The reference itself stays, because it is only
        /// opened for read. Nothing is committed here; the caller's transaction decides.
        /// </summary>
        internal void Explode(Transaction tr, out ObjectIdCollection items) {
            items = new ObjectIdCollection();
            Document _doc = Application.DocumentManager.MdiActiveDocument;
            Database db = _doc.Database;

            BlockReference br = (BlockReference)tr.GetObject( _id, OpenMode.ForRead, false );
            if ( br == null ) { return; }

            BlockTableRecord btr =
              tr.GetObject( br.OwnerId, OpenMode.ForWrite ) as BlockTableRecord;
            using ( DBObjectCollection objs = new DBObjectCollection() ) {
                // BlockReference.Explode fills objs with new, non-resident entities already placed
                // by the reference's transform. They only become part of the drawing through the
                // append and register steps below.
                br.Explode( objs );

                // loop through all the exploded objects
                foreach ( DBObject obj in objs ) {
                    Entity ent = obj as Entity;
                    btr.AppendEntity( ent );
                    // AppendEntity gives each object its ObjectId, so items.Add can only record a
                    // real id after the append and registration.
                    tr.AddNewlyCreatedDBObject( obj, true );
                    items.Add( obj.ObjectId );
                }
            }
        }

        /// <summary>
        /// Unlike the overload above, this one appends the pieces to the current space rather than
        /// to the reference's owner, so the results differ when the reference lives in another
        /// layout or block. Commit runs whether or not anything was exploded.
        /// </summary>
        internal void Explode(out ObjectIdCollection items) {
            items = new ObjectIdCollection();
            Document _doc = Application.DocumentManager.MdiActiveDocument;
            Database db = _doc.Database;

            // Start our own transaction
            Transaction tr = db.TransactionManager.StartTransaction();
            using ( tr ) {
                // Get the current space object and the block object from their IDs
                BlockTableRecord currSpace = tr.GetObject( db.CurrentSpaceId, OpenMode.ForWrite ) as BlockTableRecord;
                BlockReference br = (BlockReference)tr.GetObject( _id, OpenMode.ForRead, false ); ;

                if ( br != null ) {
                    // Explode the block into a collection of entities
                    using ( DBObjectCollection objs = new DBObjectCollection() ) {
                        br.Explode( objs );

                        // loop through all the exploded objects
                        foreach ( DBObject obj in objs ) {
                            Entity ent = obj as Entity;
                            currSpace.AppendEntity( ent );
                            tr.AddNewlyCreatedDBObject( obj, true );
                            items.Add( obj.ObjectId );
                        }
                    }
                }
                tr.Commit(); // Commit the changes if successful
            }
        }

        /// <summary>
        /// The reference is opened ForWrite, so the caller's transaction must allow writing to it.
        /// Entities produced earlier by Explode are separate objects and stay.
        /// </summary>
        internal void Erase(Transaction tr) {
            if (!IsInitialized()) { return; }
            
            BlockReference ent = (BlockReference)tr.GetObject(_id, OpenMode.ForWrite, false);
            if ( ent != null ) { ent.Erase(); }
        }
        /// <summary>
        /// Same as the overload above, but it runs in its own transaction on the active document,
        /// committed at once.
        /// </summary>
        internal void Erase() {
            if (!IsInitialized()) { return; }
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using ( Transaction tr = db.TransactionManager.StartTransaction()) {
                BlockReference ent = (BlockReference)tr.GetObject( _id, OpenMode.ForWrite, false );
                if ( ent != null ) { ent.Erase(); }
                tr.Commit();
            }
        }

        public AttributeCollection GetAttributes(Transaction tr) {
           // The returned collection holds attribute ids only. Each one still has to be opened
           // through tr.
           return ((BlockReference)tr.GetObject(_id, OpenMode.ForRead ,false)).AttributeCollection;
        }
        /// <summary>
        /// Tags are compared with ==, an ordinal, case-sensitive match, so "NAME" does not find
        /// "name". The first match wins. A missing tag throws KeyNotFoundException, and an id that
        /// is not a BlockReference throws NullReferenceException, so calling HasAttribute first
        /// avoids the first exception.
        /// </summary>
        public string GetAttributeValue(string tag, Transaction tr) {
            BlockReference br = tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference;
            if ( br == null ) { throw new System.NullReferenceException(); }
            
            foreach ( ObjectId attId in br.AttributeCollection ) {
                AttributeReference attRef = tr.GetObject( attId, OpenMode.ForRead, false ) as AttributeReference;
                if ( attRef == null ) { continue; }

                if ( attRef.Tag == tag ) { return attRef.TextString; }
            }
            throw new KeyNotFoundException();
        }
        /// <summary>
        /// Sets every attribute with a matching tag, not just the first. It returns silently when
        /// _id is not a BlockReference or no tag matches. Each attribute is opened ForWrite even
        /// when its tag does not match.
        /// </summary>
        public void SetAttributeValue(string tag, string text, Transaction tr) {
            BlockReference br = tr.GetObject(_id, OpenMode.ForWrite, false) as BlockReference;
            if (br == null) { return; }

            foreach ( ObjectId attId in br.AttributeCollection ) {
                AttributeReference attRef = tr.GetObject( attId, OpenMode.ForWrite, false ) as AttributeReference;
                if ( attRef == null ) { continue; }

                if ( attRef.Tag == tag ) { attRef.TextString = text; }
            }
        }

        /// <summary>
        /// Opens for read, so a reference on a locked layer can be checked too.
        /// </summary>
        public bool HasAttribute(string tag, Transaction tr) {
            BlockReference br = tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference;
            // Same lookup as GetAttributeValue, but a missing tag gives false instead of an
            // exception.
            if (br == null) { throw new System.NullReferenceException(); }

            foreach ( ObjectId attId in br.AttributeCollection ) {
                AttributeReference attRef = tr.GetObject( attId, OpenMode.ForRead, false ) as AttributeReference;
                if ( attRef == null ) { continue; }

                if ( attRef.Tag == tag ) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Ends only a transaction that it started itself; a caller's open transaction stays open.
        /// </summary>
        internal bool IsDynamic() {
            ActiveTransaction active = new ActiveTransaction();
            Transaction tr = active.GetOrCreate();
            // The IsDynamicBlock flag is read while the transaction from GetOrCreate is still
            // open, before active.Dispose ends it.
            bool isdynamic = _isDynamic(tr);
            active.Dispose();
            return isdynamic;
        }

        private bool _isDynamic(Transaction tr) {
            BlockReference block = tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference;
            if (block.IsDynamicBlock) {
                return true;
            }
            return false;
        }
    }
}
