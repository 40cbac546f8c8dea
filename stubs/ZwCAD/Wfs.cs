// Part of the CAD host stand-in, for the projection converter that the WFS import's dialog holds:
// a spline's control points (the stand-in's splines run straight through their fit points, so
// these are their control points too). Not the host's code.
namespace ZwSoft.ZwCAD.DatabaseServices
{
	public partial class Spline
	{
		public int NumControlPoints => _fit.Count;
		public ZwSoft.ZwCAD.Geometry.Point3d GetControlPointAt(int index) => _fit[index];
		public void SetControlPointAt(int index, ZwSoft.ZwCAD.Geometry.Point3d pt) => SetFitPointAt(index, pt);
	}
}
