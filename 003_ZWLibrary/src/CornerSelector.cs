using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

using Ex = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWLibrary
{
	/// <summary>
	/// Позволяет прользователю указать вторую точку
	/// диагонали для построения ограничивающего прямоугольника
	/// для первой
	/// </summary>
	public class CornerSelector
	{
		/// <summary>
		/// Set by Evaluate. Derived classes that override Evaluate can fill it.
		/// </summary>
		protected PromptPointResult _result;
		private PromptCornerOptions _opts;

		/// <summary>
		/// Создает новый экземпляр класса CornerSelector
		/// </summary>
		public CornerSelector()
			: this("")
		{
		}

		/// <summary>
		/// Создает новый экземпляр класса CornerSelector
		/// </summary>
		/// <param name="msg"></param>
		public CornerSelector(string msg)
			: this(msg, Point3d.Origin)
		{

		}

		/// <summary>
		/// Создает новый экземпляр класса CornerSelector
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="p0"></param>
		public CornerSelector(string msg, Point3d p0)
		{
			// p0 is the fixed corner the rubber-band rectangle is drawn from.
			_opts = new PromptCornerOptions(msg, p0);
		}

		/// <summary>
		/// Базовая точка для выделения прямоугольной области
		/// </summary>
		public Point3d Base { set { _opts.BasePoint = value; } }
		/// <summary>
		/// Производит выделение области
		/// </summary>
		/// <returns></returns>
		public virtual ZwSoft.ZwCAD.Runtime.ErrorStatus Evaluate()
		{
			Document doc = Ex.DocumentManager.MdiActiveDocument;
			// The Base setter must be used before this call to take effect on the prompt.
			_result = doc.Editor.GetCorner(_opts);
			if (_result.Status == PromptStatus.Cancel)
			{
				// Cancellation is reported as UserBreak, any other answer that is no point as
				// InvalidInput.
				return ZwSoft.ZwCAD.Runtime.ErrorStatus.UserBreak;
			}
			return _result.Status == PromptStatus.OK ? ZwSoft.ZwCAD.Runtime.ErrorStatus.OK : ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput;
		}

		/// <summary>
		/// Соответствует выделенному прямоугольнику
		/// </summary>
		public Point3d Selected
		{
			get
			{
				// Valid only after Evaluate has run.
				return _result.Value;
			}
		}
	}
}
