using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

using Ex = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWLibrary
{
	public class BlockSelector
	{
		/// <summary>
		/// Set by Evaluate. PickedPoint and Selected read it, so they are valid only after Evaluate
		/// returns.
		/// </summary>
		PromptEntityResult _res;
		PromptEntityOptions _opt;

		/// <summary>
		/// Создает экземпляр класса BlockSelector
		/// </summary>
		/// <param name="prompt"></param>
		/// <param name="rejectedMessage"></param>
		public BlockSelector(string prompt, string rejectedMessage)
		{
			_opt = new PromptEntityOptions(prompt);
			_opt.SetRejectMessage(rejectedMessage);
			// true accepts only BlockReference itself, not derived classes.
			_opt.AddAllowedClass(typeof(BlockReference), true);
		}

		/// <summary>
		/// Производит выделение объекта
		/// </summary>
		public void Evaluate()
		{
			// Re-prompts on every status other than OK and Cancel. Cancel leaves the loop through
			// UserBreakError.
			while (true)
			{
				Document doc = Ex.DocumentManager.MdiActiveDocument;
				_res = doc.Editor.GetEntity(_opt);
				if (_res.Status == PromptStatus.OK) break;
				if (_res.Status == PromptStatus.Cancel)
					throw new UserBreakError();
			}
		}

		/// <summary>
		/// Точка полученная путем выделения
		/// </summary>
		public Point3d PickedPoint { get { return _res.PickedPoint; } }

		/// <summary>
		/// Полученный объект
		/// </summary>
		public ObjectId Selected { get { return _res.ObjectId; } }
	}
}
