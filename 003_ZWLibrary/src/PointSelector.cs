using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
	/// <summary>
	/// Wrapper to GetPoint();
	/// </summary>
	public class PointSelector 
	{
		PromptPointResult _result;
		PromptPointOptions _opts;
		string _msg;

		public PointSelector(string msg) 
		{
			_msg = msg;
			_opts = new PromptPointOptions(_msg);
		}
		public Point3d Selected 
		{
			get 
			{
				return _result.Value;
			}
		}
		
		/// <summary>
		/// Method to evaluate the PromptPointResult.
		/// </summary>
		/// <returns>Error status</returns>
		public ErrorStatus Evaluate()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			_result = doc.Editor.GetPoint(_opts);
			// Only Cancel is treated as a break; any other answer that is no point gives
			// InvalidInput.
			if(_result.Status == PromptStatus.Cancel) 
			{
				return ErrorStatus.UserBreak;
			}
			return _result.Status == PromptStatus.OK ? ErrorStatus.OK : ErrorStatus.InvalidInput;
		}
	}
}
