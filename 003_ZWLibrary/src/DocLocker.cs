/*
 * Locks the active document and focuses the drawing view; Unlock disposes that lock, so Lock must
 * run before it.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Internal;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Windows;


namespace ZWLibrary {
	public class DocLocker {
		DocumentLock _docLock;
		public void Lock() {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			_docLock = doc.LockDocument();
			Utils.SetFocusToDwgView();
			}
		public void Unlock() {
			_docLock.Dispose(); 
			}
		}
	
	}
