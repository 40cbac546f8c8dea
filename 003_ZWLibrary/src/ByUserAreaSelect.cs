/*
 * Lets the user pick a rectangular area: a first point, then an opposite corner dragged from it.
 * Returns the two points as a BBox, or null after printing the status when either prompt does not
 * end with OK.
 */
using Library;
using Library.UserInput;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
	public class ByUserAreaSelect : IAreaSelector
	{
		string _prompt1;
		string _prompt2;
		public ByUserAreaSelect(string prompt1, string prompt2)
		{
			_prompt1 = prompt1;
			_prompt2 = prompt2;
		}
		BBox IAreaSelector.Select()
		{
			var ps = new PointSelector(_prompt1);
			var evalStatus = ps.Evaluate();
			if (evalStatus != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
			{
				ZWPrinter.Print(evalStatus);
				return null;
			}

			// The corner prompt is anchored at the first point.
			var cs = new CornerSelector(_prompt2, ps.Selected);

			evalStatus = cs.Evaluate();
			if (evalStatus != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
			{
				ZWPrinter.Print(evalStatus);
				return null;
			}
			return ExtentsExtender.ToBBox(new Extents3d(ps.Selected, cs.Selected));
		}
	}
}
