// Part of the CAD host stand-in (ZwSoft.ZwCAD.DatabaseServices) for the WMS import: a raster image's
// clip boundary, kept in pixels, and its pixel-to-model transform (pixel 0,0 at the image's upper
// left corner, rows counted downwards, the image's full pixel size spanning its orientation axes).
// Not the host's code.
using System.Collections.Generic;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.DatabaseServices
{
	public partial class RasterImage
	{
		bool _clipped;
		public bool IsClipped { get => _clipped; set { Touch(); _clipped = value; } }
		public void SetClipBoundary(ClipBoundaryType type, Point2dCollection boundary) { Touch(); _clip = new Point2dCollection(boundary.ToArray()); }
		public Point2dCollection GetClipBoundary() => new Point2dCollection((_clip ?? new Point2dCollection()).ToArray());
		public Matrix3d PixelToModelTransform
		{
			get
			{
				var size = ((RasterImageDef)_def.Obj).Size;
				var o = _orientation;
				return Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
					o.Origin + o.Yaxis, o.Xaxis / size.X, -o.Yaxis / size.Y, Vector3d.ZAxis);
			}
		}
	}
}
