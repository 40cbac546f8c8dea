/*
 * Hooks the active editor's point monitor on construction and appends a tooltip text whenever the
 * cursor has a computed point. The editor is captured once, when the static field is initialized.
 */
using System;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;


namespace ZWLibrary {

	public class TooltipDisplayer: IZWDisplay {
		private static Editor edi = Application.DocumentManager.MdiActiveDocument.Editor;
		PointMonitorEventArgs _e;
		public TooltipDisplayer() {
			edi.PointMonitor+=new PointMonitorEventHandler(OnPointOver);
			}
		private void OnPointOver(object sender, PointMonitorEventArgs e) {
			if(!e.Context.PointComputed)return;
			try {
				_e = e;
				Display("test");
			} catch(System.Exception ex) {
				ZWPrinter.Print(ex.Message);
				}
			}
		public void Display(string msg) {
			if(_e==null)return;
			_e.AppendToolTipText(msg);
			}
		}
	}
