/*
 * Sets one attribute tag to a new value on a set of entities inside a single transaction. Evaluate
 * wraps each id through ShpEntityFactory, skips unsupported entity types, updates the rest and
 * commits once. It returns OK without inspecting the individual updates.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;

// needed for Forms.Controls in Properties window

using GIS;
using TransactionManager = ZwSoft.ZwCAD.DatabaseServices.TransactionManager;

namespace ZWGIS
{
    public class ShpEntity_Modificator
    {
        private ObjectIdCollection _entities;
        public string Tag;
        public string NewValue;

        public ShpEntity_Modificator(ObjectIdCollection items, string tag, string newval)
        {
            _entities = items;
            Tag = tag;
            NewValue = newval;
        }

        public ErrorStatus Evaluate()
        {
            TransactionManager tm = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
            using (Transaction tr = tm.StartTransaction())
            {
                // All ids share one transaction, so an exception before Commit leaves every change
                // in this batch uncommitted when the using block disposes it.
                foreach (object id in _entities)
                {
                    ShpEntity item = ShpEntityFactory.Create((ObjectId)id, tr);
                    if (item != null) item.Update(Tag, NewValue);
                }
                tr.Commit();
            }
            return ErrorStatus.OK;
        }
    }
}
