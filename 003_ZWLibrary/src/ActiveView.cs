/*
 * Reads the active editor view and derives its rectangle in view coordinates from the view's
 * center point, width and height. Every other property rebuilds that rectangle on each access.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary {
	public class ActiveView {

		public static Extents2d Extents {
			get {
				using(ViewTableRecord view=Application.DocumentManager.MdiActiveDocument.Editor.GetCurrentView()) {
					Extents3d ext=new Extents3d();
					Point3d cnt=new Point3d(view.CenterPoint.X,view.CenterPoint.Y,0);
					double x=view.Width;
					double y=view.Height;
					// Half the size is added and subtracted: a 10 by 4 view centered at (5,2)
					// gives corners (0,0) and (10,4).
					Vector3d v=new Vector3d(x*0.5,y*0.5,0);
					ext.AddPoint(cnt+v);
					ext.AddPoint(cnt-v);
					return new Extents2d(ext.MinPoint.X,ext.MinPoint.Y,ext.MaxPoint.X,ext.MaxPoint.Y);
					}
				}
			}
		public static Extents2d Size => Extents;
		public static double Width => Extents.Width();
		public static double Height => Extents.Height();
		public static Point3d Min => Extents.MinPoint.As3D();
		public static Point2d Center {
			get {
				var ext=Extents;
				return new Point2d((ext.MinPoint.X+ext.MaxPoint.X)/2,(ext.MinPoint.Y+ext.MaxPoint.Y)/2);
				}
			}
		}

	/// <summary>
	/// The name the OSM part gives the active view.
	/// </summary>
	public class CurentView : ActiveView { }
	}
