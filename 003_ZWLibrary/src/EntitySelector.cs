using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
	/// <summary>
	/// Queries user to select an object.
	/// Accepts every entity.
	/// </summary>
	public class EntitySelector
	{
		PromptEntityResult _res;
		PromptEntityOptions _opt;

		public EntitySelector(string prompt, string rejectedMessage)
		{
			_opt = new PromptEntityOptions(prompt);
			_opt.SetRejectMessage(rejectedMessage);
			_opt.AddAllowedClass(typeof(ZwSoft.ZwCAD.DatabaseServices.Entity), true);
		}

		/// <summary>
		/// The handle is turned into an ObjectId through ZWObjectId before the selection is marked.
		/// </summary>
		public static void MarkSelected(string handle)
		{
			MarkSelected(new ZWObjectId(handle).Id);
		}

		/// <summary>
		/// Marks a selection.
		/// </summary>
		/// <param name="id">Selected id.</param>
		public static void MarkSelected(ObjectId id)
		{
			// Invalid ids are ignored so no transaction is opened for them.
			if (!id.IsValid)
				return;

			Editor ed = Application.DocumentManager.MdiActiveDocument?.Editor;

			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc == null)
				return;

			TransactionManager tm = doc.Database.TransactionManager;
			if (tm == null)
				return;
			/*
			 * If the selected object is a group, its members are selected instead.
			 * */
			try
			{
				ObjectId[] ids = new ObjectId[] { id };
				Transaction tr;
				// The transaction only reads the object and is disposed without commit, which ends
				// it without keeping changes.
				using (tr = tm.StartTransaction())
				{
					DBObject dob = tr.GetObject(id, OpenMode.ForRead);
					if (dob is ZwSoft.ZwCAD.DatabaseServices.Group)
					{
						ids = ((ZwSoft.ZwCAD.DatabaseServices.Group)dob).GetAllEntityIds();
					}
				}
				// Runs after the transaction is closed; the implied selection becomes the
				// pickfirst set of the active editor.
				ed.SetImpliedSelection(ids);
			}
			catch (System.Exception ex)
			{
				ZWPrinter.Print(ex);
			}
		}

		/// <summary>
		/// Method to evaluate the PromptEntityResult.
		/// </summary>
		/// <returns>Error status</returns>
		public ErrorStatus AskForEntity()
		{
			// Repeats the prompt until the user picks an entity or cancels; other statuses ask
			// again.
			while(true) 
			{
				Document doc = Application.DocumentManager.MdiActiveDocument;
				_res = doc.Editor.GetEntity(_opt);
				if(_res.Status == PromptStatus.OK)
				{
					break;
				} 
				else if(_res.Status == PromptStatus.Cancel) 
				{
					return ErrorStatus.UserBreak;
				}
			}
			return ErrorStatus.OK;
		}

		/// <summary>
		/// The result from the choosing user.
		/// </summary>
		public ObjectId Selected {
			get { return _res.ObjectId; }
		}
	}
}
