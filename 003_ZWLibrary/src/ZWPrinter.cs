using System;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
	/// <summary>
	/// Lets callers show text without depending on the static ZWPrinter methods.
	/// </summary>
	internal interface IZWDisplay
	{
		void Display(string msg);
	}

	/// <summary>
	/// Wraps ZWCAD Editor.WriteMessage.
	/// </summary>
	public class ZWPrinter : IZWDisplay
	{
		public static void Print(ErrorStatus val)
		{
			Print(val.ToString());
		}

		public static void Print(Exception val)
		{
			Print(val.ToString());
		}

		/// <summary>
		/// Prints a blank line.
		/// </summary>
		public static void NewLine()
		{
			// The command line does not add line breaks by itself, so callers use this to start a
			// new line.
			Print("\n");
		}
		/// <summary>
		/// Prints an int.
		/// </summary>
		/// <param name="p">Value to print.</param>
		public static void Print(int p)
		{
			Print(p.ToString());
		}
		
		/// <summary>
		/// Prints a double.
		/// </summary>
		public static void Print(double val)
		{
			Print(val.ToString());
		}
		
		/// <summary>
		/// Prints an object.
		/// </summary>
		public static void Print(object val)
		{
			Print(val.ToString());
		}

		public void Display(string val)
		{
			Print(val);
		}
		/// <summary>
		/// The basic print feature. It does everything to print a text.
		/// </summary>
		/// <param name="val">The message</param>
		public static void Print(string val)
		{
			// Writing fails when no document is active; the exception then goes to the console so
			// printing never throws.
			try
			{
				ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(val);
			}
			catch (Exception e) 
			{
				Console.Write(e);
			}
		}
	}
}
