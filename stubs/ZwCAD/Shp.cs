// Part of the CAD host stand-in: the host's colour dialog (ZwSoft.ZwCAD.Windows.ColorDialog) for the
// shapefile import's fill options, shown as the plain Windows Forms colour dialog; arcs, label
// background fill, the angle of a tangent, and the control points of splines that the coordinate
// converters move. Not the host's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.Geometry
{
	public partial struct Vector3d
	{
		/// <summary>From 0 to 2π, turning anticlockwise as seen from the reference vector's side.</summary>
		public double GetAngleTo(Vector3d v, Vector3d referenceVector)
		{
			var a = GetAngleTo(v);
			return referenceVector.DotProduct(CrossProduct(v)) < 0 ? 2 * Math.PI - a : a;
		}
	}
}

namespace ZwSoft.ZwCAD.DatabaseServices
{
	/// <summary>An arc taken as 64 straight segments, anticlockwise from its start angle to its end angle.</summary>
	public partial class Arc : Curve
	{
		internal Point3d _center;
		internal double _radius, _startAngle, _endAngle;
		public Arc() { }
		public Arc(Point3d center, double radius, double startAngle, double endAngle) { _center = center; _radius = radius; _startAngle = startAngle; _endAngle = endAngle; }
		internal override List<Point3d> Path()
		{
			var sweep = _endAngle - _startAngle;
			if (sweep <= 0) sweep += 2 * Math.PI;
			return Enumerable.Range(0, 65).Select(i => _center + new Vector3d(Math.Cos(_startAngle + sweep * i / 64), Math.Sin(_startAngle + sweep * i / 64), 0) * _radius).ToList();
		}
	}

	public partial class MText
	{
		internal bool _backgroundFill;
		public bool BackgroundFill { get => _backgroundFill; set { Touch(); _backgroundFill = value; } }
	}

	/// <summary>The stand-in's splines run straight through their fit points, so these are their control points too.</summary>
	public partial class Spline
	{
		public int NumControlPoints => _fit.Count;
		public Point3d GetControlPointAt(int index) => _fit[index];
		public void SetControlPointAt(int index, Point3d pt) => SetFitPointAt(index, pt);
	}
}

namespace ZwSoft.ZwCAD.Windows
{
	public partial class ColorDialog
	{
		public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);

		/// <summary>The chosen colour is kept as a true colour; any other result leaves Color as it was.</summary>
		public DialogResult ShowDialog()
		{
			using (var dlg = new System.Windows.Forms.ColorDialog { Color = Color.ColorValue })
			{
				var result = dlg.ShowDialog();
				if (result == DialogResult.OK) Color = Color.FromColor(dlg.Color);
				return result;
			}
		}
	}
}
