using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
	/// <summary>
	/// Queries user to select a curve(Polyline, 3dPolyline, Arc, Line, Spline, Ellipse).
	/// </summary>
	public class CurveSelector
	{
		/// <summary>
		/// Holds the last prompt result; PickedPoint and Selected read it, so they are only
		/// meaningful after Evaluate has run.
		/// </summary>
		PromptEntityResult _res;
		PromptEntityOptions _opt;

		public CurveSelector(string prompt, string rejectedMessage)
		{
			_opt = new PromptEntityOptions(prompt);
			_opt.SetRejectMessage(rejectedMessage);
			// Passing false lets every class derived from Curve through, so polylines, arcs, lines,
			// splines and ellipses are all accepted.
			_opt.AddAllowedClass(typeof(ZwSoft.ZwCAD.DatabaseServices.Curve), false);
		}

		/// <summary>
		/// Method to evaluate the PromptEntityResult.
		/// </summary>
		/// <returns>Error status</returns>
		public ErrorStatus Evaluate()
		{
			// Loops until the user picks a curve or cancels; any other status, such as an empty
			// pick, asks again.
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
		/// The point that needed the user to choose the curve.
		/// </summary>
		public Point3d PickedPoint 
		{
			get { return _res.PickedPoint; }
		}

		/// <summary>
		/// The result from the choosing user.
		/// </summary>
		public ObjectId Selected {
			get { return _res.ObjectId; }
		}
	}
}
