using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using Library;

namespace ZWLibrary {
public class ByZWCommandZoom : IZoomer {
	public void Zoom(BBox bbox) =>ZWLibrary.Zoom.Extends(bbox.ToExtents());
    }


	public class ActiveTransaction{
		Transaction _tr;
		Transaction _newTr;
        /// <summary>
        /// Reuses the transaction this object started, otherwise the top active one; a new
        /// transaction is started only when none is active.
        /// </summary>
        public Transaction GetOrCreate(){
			if(_tr!=null) return _tr;
			Database db =Application.DocumentManager.MdiActiveDocument.Database;
			if(db.TransactionManager.NumberOfActiveTransactions>0) 
				return db.TransactionManager.TopTransaction;
			_tr=db.TransactionManager.StartTransaction();
			_newTr=_tr;
			return _tr;
			}
		/// <summary>
		/// Commit and Dispose end only a transaction this object started, so the finalizer finds
		/// none left to commit.
		/// </summary>
		public void Commit() {
			_tr?.Commit();
			_tr=_newTr=null;
			}
		public void Dispose() {
			_tr?.Dispose();
			_tr=_newTr=null;
			}
		/// <summary>
		/// Only a transaction this object started and nobody ended is committed, and only when the
		/// object is finalized.
		/// </summary>
		~ActiveTransaction() {
			if(_newTr!=null) _newTr.Commit();
			}
		}
	}
