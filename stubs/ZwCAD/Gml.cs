// Part of the CAD host stand-in: the host members that the GML import and its tests call.
// Not the host's code.
namespace ZwSoft.ZwCAD.Geometry
{
	public partial struct Point2d
	{
		public double GetDistanceTo(Point2d p) => DistanceTo(p);
	}
}
