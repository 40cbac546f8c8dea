using System;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary {
	/// <summary>
	/// Executes a tipical PromptIntEx
	/// </summary>
	internal class GetInt {

		/// <summary>
		/// String that will be given to  the user.
		/// </summary>
		public string Message;

		/// <summary>
		/// Integer that the user entered.
		/// </summary>
		public int Selected { get; private set; }

		public PromptIntegerResult Result { get; private set; }
		public PromptIntegerOptions Options
		{
			get
			{
				// A fresh options object is built on every read, so it always uses the current
				// Message.
				PromptIntegerOptions options = new PromptIntegerOptions(Message);
				// Together these accept only positive whole numbers and require an answer.
				options.AllowZero = false;
				options.AllowNone = false;
				options.AllowNegative = false;
				return options;
			}
		}

		internal ErrorStatus Ask(string v)
		{
			Message = v;
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Result = doc.Editor.GetInteger(Options);
			// Every status other than OK, not only Cancel, counts as a user break and leaves
			// Selected unchanged.
			if(Result.Status != PromptStatus.OK)
				return ErrorStatus.UserBreak;
			Selected = Result.Value;
			return ErrorStatus.OK;
		}
	}
}
