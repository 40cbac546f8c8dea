/*
 * Calls the host's native exports to evaluate a Lisp expression or read a Lisp symbol, and wraps
 * the returned native buffer in a ResultBuffer. Both public methods take the same path: call the
 * export, then wrap a non-zero result pointer. They return null on a zero pointer or a failed
 * wrap, and also on an exception, which is printed first.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{

	public class Lisp
	{
		
		[DllImport("zwcad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "zcedEvaluateLisp")]
		[SuppressUnmanagedCodeSecurity]
		static extern int zcedEvaluateLisp(string arg, out IntPtr result);

		[DllImport("zwcad.exe", EntryPoint = "zcedInvoke", CallingConvention = CallingConvention.Cdecl)]
		static extern int zcedInvoke(IntPtr args, out IntPtr result);
		/// <summary>
		/// Declared under the name acedGetSym, but bound to the zcedGetSym export.
		/// </summary>
		[DllImport("zwcad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "zcedGetSym")]
		static extern int acedGetSym(string args, out IntPtr result);
		
		/// <summary>
		/// Выполнить выражение в Lisp
		/// </summary>
		/// <param name="arg">Выражение</param>
		/// <returns>ResultBuffer илиnull при 
		/// неуспешном выполнении выражения</returns>
		public static ResultBuffer Run(string arg)
		{
			try
			{
				IntPtr rlresult = IntPtr.Zero;
				// The integer status is ignored; success is judged only by whether a result
				// pointer came back.
				zcedEvaluateLisp(arg, out rlresult);
				if (rlresult != IntPtr.Zero)
				{
					try
					{
						// The final true gives the wrapper ownership of the native buffer, so
						// disposing the ResultBuffer frees it.
						return DisposableWrapper.Create(typeof(ResultBuffer), rlresult, true) as ResultBuffer;
					}
					catch
					{
						return null;
					}
				}
			}
			catch (System.Exception e)
			{
				ZWPrinter.Print(e);
			}
			return null;
		}
		/// <summary>
		/// Returns the value bound to the named Lisp symbol, handled the same way as Run.
		/// </summary>
		public static ResultBuffer getValue(string variableName)
		{
			try
			{
				IntPtr rlresult = IntPtr.Zero;
				acedGetSym(variableName, out rlresult);
				if (rlresult != IntPtr.Zero)
				{
					try
					{
						return DisposableWrapper.Create(typeof(ResultBuffer), rlresult, true) as ResultBuffer;
					}
					catch
					{
						return null;
					}
				}
			}
			catch (System.Exception e)
			{
				ZWPrinter.Print(e);
			}
			return null;
		}
	}
}
