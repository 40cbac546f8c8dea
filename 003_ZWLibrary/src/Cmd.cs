/*
 * Base for commands that register a help topic through the native set-function-help export and run
 * command strings in the active document. Execute queues a string to the document and then waits
 * while CmdNames still lists it, feeding input through the native command call.
 * ExecuteSynchronously sends a result buffer directly and waits on its first value as the command
 * name. Command returns 0 without calling native code when running in application context.
 */
using System;
using System.Runtime.InteropServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary {
	public abstract class Cmd {
		#region Win32
		[DllImport("zwcad.exe",CharSet=CharSet.Auto,CallingConvention=CallingConvention.Cdecl,EntryPoint="zcedSetFunHelp")]
		extern protected static int acedSetFunHelp(string functionName,
			string helpFile,string helpTopic,int cmd);
		#endregion
		[DllImport("ZWCAD.exe",EntryPoint="zcedCmd",CallingConvention=CallingConvention.Cdecl)]
		static extern int acedCmd(IntPtr pResbuf);

		public const int RTREAL=5001;
		public const int RTSTR=5005;
		public const int RT3DPOINT=5009;
		protected Transaction tr;
		public virtual ErrorStatus Init() {
			string helpId=helpID();
			// The command name gets a "C:" prefix to form the function name passed to help
			// registration.
			acedSetFunHelp("C:"+cmdname(),helppath(),helpId,0);
			return ErrorStatus.OK;
			}
		public abstract string cmdname();
		public abstract string helpID();
		public abstract string helppath();
		private static unsafe int Command(ResultBuffer args) =>Application.DocumentManager.IsApplicationContext
				? 0
				: acedCmd((IntPtr)args.UnmanagedObject.ToPointer());

		protected void startTransaction() {
			ZwSoft.ZwCAD.DatabaseServices.TransactionManager tm = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
			tr = tm.StartTransaction();
			}
		public static void Execute(string p) {
			try {
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute(p,true,false,true);
				waitToTheEnd(p);
			}catch(System.Exception e){
				ZWPrinter.Print(e);
				ZWPrinter.NewLine();
				ZWPrinter.Print(p);
				}
			}
		private static void waitToTheEnd(string p) {
			while(CmdNames.Has(p)) {
				var rs=new ResultBuffer();
				// Each pass feeds a backslash, the pause token, to the running command until
				// CmdNames no longer lists it.
				rs.Add(new TypedValue(RTSTR,"\\"));
				acedCmd(rs.UnmanagedObject);
				rs.Dispose();
				}
			}
		public static void ExecuteSynchronously(ResultBuffer cmd) {
			var enumerator= cmd.GetEnumerator();
			// The buffer must not be empty, because its first value is read as the command name to
			// wait on.
			enumerator.MoveNext();
			var name=enumerator.Current.Value.ToString();
			Command(cmd);
			waitToTheEnd(name);
			}

		}
	}
