using System;

namespace Library {
	/// <summary>
	/// A point on the plane, in drawing or map units.
	/// </summary>
	public class Point {
		public double X { get; set; }
		public double Y { get; set; }
		public Point(double x, double y) {
			X = x;
			Y = y;
			}
		}

	/// <summary>
	/// Axis-aligned bounding box that grows with each point added; Min and Max are null until the
	/// first point.
	/// </summary>
	public class BBox {
		public Point Min { get; private set; }
		public Point Max { get; private set; }
		public BBox() { }
		public BBox(double minX, double minY, double maxX, double maxY) {
			Add(new Point(minX, minY));
			Add(new Point(maxX, maxY));
			}
		public void Add(Point p) {
			if(Min==null) {
				Min=new Point(p.X, p.Y);
				Max=new Point(p.X, p.Y);
				return;
				}
			Min=new Point(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y));
			Max=new Point(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y));
			}
		public double Width => Max.X-Min.X;
		public double Height => Max.Y-Min.Y;
		}

	/// <summary>
	/// Brings a given area into view.
	/// </summary>
	public interface IZoomer {
		void Zoom(BBox bbox);
		}
	}
