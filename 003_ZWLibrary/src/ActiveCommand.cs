/*
 * Keeps one lazily started transaction on the working database and the current space opened for
 * write through it, both shared statically. Commit ends and disposes the transaction and clears
 * both, so the next access starts afresh.
 */
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;


namespace ZWLibrary {
public class ActiveCommand {
	private static BlockTableRecord _space;
	public static BlockTableRecord ActiveSpace {
		get {
			if(_space==null) initSpace();
			return _space;
			}
		}
	private static void initSpace() {
		_space=(tr.GetObject(db.CurrentSpaceId,OpenMode.ForWrite) as BlockTableRecord);
		}


	private static Transaction _tr;
	public static Transaction tr{
		get {
			if(_tr==null) _tr=db.TransactionManager.StartTransaction();
			return _tr;
			}
		}
	public static void Commit() {
			ActiveCommand.tr.Commit();
			_tr.Dispose();
			_tr=null;
			_space=null;
		}
	private static Database db {
		get {
			return HostApplicationServices.WorkingDatabase;
			}
		}
    }
	}
