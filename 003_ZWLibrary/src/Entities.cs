/*
 * Holds a fixed set of entity ObjectIds and applies one operation to each: transform, erase,
 * recolor or filter by exact runtime type. The ids are gathered at construction, either from a
 * collection or by draining a block table record enumerator, and are not changed later. Every
 * method except the parameterless Erase runs in the caller's transaction. Ids whose objects are
 * not entities are skipped by the write operations.
 */
using System;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary {
    public class Entities {
        
        private ObjectIdCollection _ids = new ObjectIdCollection();

        public Entities(ObjectIdCollection ids) {
            _ids.Add(ids);
        }

        public Entities(BlockTableRecordEnumerator items) {
            // This consumes the enumerator, so afterwards the caller's enumerator is positioned
            // past its last record.
            while ( items.MoveNext() ){_ids.Add(items.Current); }
        }

        public void TransformBy(Matrix3d transMatrix, Transaction tr) {
            foreach (ObjectId id in _ids) {
                Entity ent = tr.GetObject(id, OpenMode.ForWrite, false) as Entity;
                if (ent != null) { ent.TransformBy(transMatrix); }
            }
        }
        public void Erase() {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Writing to a document from outside a command needs the document lock. The
            // transaction is committed only if every entity erases; on an exception nothing is
            // committed, and the error is printed instead of thrown.
            using ( DocumentLock doclock = doc.LockDocument() ) {
                try {
                    using ( Transaction tr = doc.TransactionManager.StartTransaction()) {
                        Erase(tr);
                        tr.Commit();
                    }
                } catch ( System.Exception ex ) {
                    ZWPrinter.Print(ex);
                }
            }
        }
        public void Erase(Transaction tr) {
            foreach (ObjectId id in _ids) {
                Entity ent = tr.GetObject(id, OpenMode.ForWrite, false) as Entity;
                ent?.Erase();
            }
        }

        public void SetColor(int colorindex, Transaction tr) {
            foreach (ObjectId id in _ids) {
                Entity ent = tr.GetObject(id, OpenMode.ForWrite, false) as Entity;
                // colorindex is an AutoCAD Color Index, where 256 means ByLayer and 0 means
                // ByBlock.
                if (ent != null) { ent.ColorIndex = colorindex; }
            }
        }

        /// <summary>
        /// The type match is exact, so Filter(typeof(Curve), tr) returns nothing for Line entities.
        /// The direct cast throws if any id is not an entity. Entities are opened only for read.
        /// </summary>
        public ObjectIdCollection Filter(Type entititype, Transaction tr) {
            return new ObjectIdCollection( 
                _ids.Cast<ObjectId>()
                    .Select(id => (Entity)tr.GetObject(id,OpenMode.ForRead))
                    .Where(ent => ent.GetType() == entititype)
                    .Select(s => s.ObjectId)
                    .ToArray());
        }
    }
}
