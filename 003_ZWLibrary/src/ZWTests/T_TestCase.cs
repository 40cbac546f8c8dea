/*
 * Base for test cases run as Initialize, Evaluate and Finalize, with TestMethod as a marker
 * attribute for methods. Subclasses must call startTransaction before Add or EraseDrawn, because
 * both use the tr field. Add appends an entity to the current space in that transaction, and
 * EraseDrawn erases the ids collection through it.
 */
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWTests {
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class TestMethod: System.Attribute {
	}

	public class T_TestCase {
		/// <summary>
		/// Add does not record ids here, so a subclass must fill this collection for EraseDrawn to
		/// erase anything.
		/// </summary>
		internal ObjectIdCollection ids = new ObjectIdCollection();
		protected Transaction tr;
		public virtual ErrorStatus Initialize() {
			return ErrorStatus.OK;
			}

		public virtual void Evaluate() {
			Print(this);
			}
		public virtual ErrorStatus Finalize() {
			return ErrorStatus.OK;
			}

		public void Print(object obj) {
			ZWPrinter.Print(obj.ToString());
		}

		protected void startTransaction() {
            ZwSoft.ZwCAD.DatabaseServices.TransactionManager tm = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
            tr = tm.StartTransaction();
        }
        protected void EraseDrawn() {
			new Entities(ids).Erase(tr);
			}

        protected void Add(Entity ent) {
            Database db = HostApplicationServices.WorkingDatabase;
            BlockTableRecord space = (tr.GetObject(db.CurrentSpaceId,
				OpenMode.ForWrite) as BlockTableRecord);
            space.AppendEntity(ent);
            tr.AddNewlyCreatedDBObject(ent,true);
			}
		}
	}
