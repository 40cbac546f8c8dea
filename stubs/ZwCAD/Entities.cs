// Stand-in for the CAD host's entities (ZwSoft.ZwCAD.DatabaseServices): the geometry that the
// plug-ins ask of them (extents, lengths, points at a distance, derivatives, transforms). Arcs of
// polylines are taken as straight segments. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
	public enum AttachmentPoint { TopLeft = 1, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
	public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }
	[Flags] public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Derived = 4, Textbox = 8, Outermost = 16 }
	public enum ClipBoundaryType { Invalid = 0, Rectangle = 1, Poly = 2 }

	public abstract partial class Entity : DBObject
	{
		internal string _layer = "0";
		internal Color _color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
		internal Transparency _transparency;
		public string Layer { get => _layer; set { Touch(); _layer = value; } }
		public Color Color { get => _color; set { Touch(); _color = value; } }
		public int ColorIndex { get => _color.ColorIndex; set => Color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
		public Transparency Transparency { get => _transparency; set { Touch(); _transparency = value; } }
		public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase);
		/// <summary>
		/// Only the layer (taken from the current layer) and a ByLayer colour are set here. ZwCAD
		/// also applies the drawing's other current settings, such as linetype and the current
		/// colour.
		/// </summary>
		public void SetDatabaseDefaults(Database db)
		{
			if (db == null) return;
			_layer = ((LayerTableRecord)db.Clayer.Obj).Name;
			_color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
		}
		public abstract Extents3d GeometricExtents { get; }
		public Extents3d? Bounds { get { try { return GeometricExtents; } catch (RtException) { return null; } } }
		/// <summary>
		/// An entity type without its own override throws here. In ZwCAD, every entity can be
		/// transformed.
		/// </summary>
		public virtual void TransformBy(Matrix3d m) => throw new RtException(ErrorStatus.NotImplementedYet, GetType().Name + ".TransformBy");
		public Entity GetTransformedCopy(Matrix3d m) { var c = (Entity)Clone(); c.TransformBy(m); return c; }
		public virtual void Explode(DBObjectCollection entitySet) => throw new RtException(ErrorStatus.NotApplicable, GetType().Name + " cannot be exploded");
		internal static Extents3d ExtentsOf(IEnumerable<Point3d> pts)
		{
			var e = new Extents3d();
			bool any = false;
			foreach (var p in pts) { e.AddPoint(p); any = true; }
			if (!any) throw new RtException(ErrorStatus.InvalidInput, "no geometry");
			return e;
		}
	}

	/// <summary>A curve handled as a path of straight segments; parameter i lies at vertex i.</summary>
	public abstract partial class Curve : Entity
	{
		internal abstract List<Point3d> Path();
		internal virtual double ToSeg(double param) => param;
		internal virtual double ToParam(double seg) => seg;
		public virtual bool Closed { get; set; }
		public virtual Point3d StartPoint { get => Path()[0]; set => throw new RtException(ErrorStatus.NotApplicable); }
		public virtual Point3d EndPoint { get => Path().Last(); set => throw new RtException(ErrorStatus.NotApplicable); }
		int Seg(List<Point3d> p, double s) => Math.Max(0, Math.Min(p.Count - 2, (int)Math.Floor(s)));
		public Point3d GetPointAtParameter(double param)
		{
			var p = Path(); var s = ToSeg(param);
			if (p.Count == 1) return p[0];
			int i = Seg(p, s);
			return p[i] + (p[i + 1] - p[i]) * (s - i);
		}
		public double GetDistanceAtParameter(double param)
		{
			var p = Path(); var s = ToSeg(param);
			if (p.Count == 1) return 0;
			int i = Seg(p, s); double d = 0;
			for (int k = 0; k < i; k++) d += p[k].DistanceTo(p[k + 1]);
			return d + p[i].DistanceTo(p[i + 1]) * (s - i);
		}
		public double GetParameterAtDistance(double dist)
		{
			var p = Path(); double d = 0;
			if (dist < 0) throw new RtException(ErrorStatus.InvalidInput, "distance before the start");
			for (int k = 0; k < p.Count - 1; k++)
			{
				var l = p[k].DistanceTo(p[k + 1]);
				if (d + l >= dist - 1e-9) return ToParam(k + (l == 0 ? 0 : Math.Min(1, (dist - d) / l)));
				d += l;
			}
			throw new RtException(ErrorStatus.InvalidInput, "distance past the end");
		}
		public Point3d GetPointAtDist(double dist) => GetPointAtParameter(GetParameterAtDistance(dist));
		public double GetParameterAtPoint(Point3d pt)
		{
			var p = Path(); double best = double.MaxValue, param = 0;
			for (int k = 0; k < Math.Max(1, p.Count - 1); k++)
			{
				var a = p[k]; var b = p.Count > 1 ? p[k + 1] : a; var v = b - a;
				double t = v.Length == 0 ? 0 : Math.Max(0, Math.Min(1, (pt - a).DotProduct(v) / (v.Length * v.Length)));
				var d = (a + v * t).DistanceTo(pt);
				if (d < best) { best = d; param = k + t; }
			}
			return ToParam(param);
		}
		public double GetDistAtPoint(Point3d pt) => GetDistanceAtParameter(GetParameterAtPoint(pt));
		public Vector3d GetFirstDerivative(double param)
		{
			var p = Path(); int i = Seg(p, ToSeg(param));
			return p.Count < 2 ? new Vector3d() : (p[i + 1] - p[i]) * (ToSeg(1) == 1 ? 1 : 1 / (ToParam(1) - ToParam(0)));
		}
		public Vector3d GetFirstDerivative(Point3d pt) => GetFirstDerivative(GetParameterAtPoint(pt));
		internal double PathLength { get { var p = Path(); double d = 0; for (int k = 0; k < p.Count - 1; k++) d += p[k].DistanceTo(p[k + 1]); return d; } }
		public override Extents3d GeometricExtents => ExtentsOf(Path());
	}

	public partial class Line : Curve
	{
		internal Point3d _start, _end;
		public Line() { }
		public Line(Point3d start, Point3d end) { _start = start; _end = end; }
		internal override List<Point3d> Path() => new List<Point3d> { _start, _end };
		internal override double ToSeg(double param) => Length == 0 ? 0 : param / Length;
		internal override double ToParam(double seg) => seg * Length;
		public override Point3d StartPoint { get => _start; set { Touch(); _start = value; } }
		public override Point3d EndPoint { get => _end; set { Touch(); _end = value; } }
		public double Length => _start.DistanceTo(_end);
		public override void TransformBy(Matrix3d m) { Touch(); _start = _start.TransformBy(m); _end = _end.TransformBy(m); }
	}

	public partial class Polyline : Curve
	{
		internal List<Point2d> _points = new List<Point2d>();
		internal List<double> _bulges = new List<double>();
		internal bool _closed;
		internal double _elevation;
		public int NumberOfVertices => _points.Count;
		public override bool Closed { get => _closed; set { Touch(); _closed = value; } }
		/// <summary>
		/// The start and end widths are dropped in this stub. ZwCAD stores them for each vertex.
		/// </summary>
		public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
		{
			Touch(); _points.Insert(index, pt); _bulges.Insert(index, bulge);
		}
		public void SetPointAt(int index, Point2d pt) { Touch(); _points[index] = pt; }
		public Point2d GetPoint2dAt(int index) => _points[index];
		public Point3d GetPoint3dAt(int index) => new Point3d(_points[index].X, _points[index].Y, _elevation);
		internal override List<Point3d> Path()
		{
			var p = Enumerable.Range(0, _points.Count).Select(GetPoint3dAt).ToList();
			if (_closed && p.Count > 1) p.Add(p[0]);
			return p;
		}
		public double Length => PathLength;
		public override void TransformBy(Matrix3d m)
		{
			Touch();
			for (int i = 0; i < _points.Count; i++)
			{
				var p = GetPoint3dAt(i).TransformBy(m);
				_points[i] = new Point2d(p.X, p.Y);
				if (i == 0) _elevation = p.Z;
			}
		}
		public override void Explode(DBObjectCollection entitySet)
		{
			var p = Path();
			for (int i = 0; i < p.Count - 1; i++) entitySet.Add(new Line(p[i], p[i + 1]) { _layer = _layer, _color = _color });
		}
	}

	public partial class PolylineVertex3d : Entity
	{
		internal Point3d _position;
		public PolylineVertex3d() { }
		public PolylineVertex3d(Point3d position) { _position = position; }
		public Point3d Position { get => _position; set { Touch(); _position = value; } }
		public override Extents3d GeometricExtents => ExtentsOf(new[] { _position });
		public override void TransformBy(Matrix3d m) { Touch(); _position = _position.TransformBy(m); }
	}

	public partial class Polyline3d : Curve, IEnumerable<ObjectId>
	{
		internal List<PolylineVertex3d> _vertices = new List<PolylineVertex3d>();
		internal bool _closed;
		public override bool Closed { get => _closed; set { Touch(); _closed = value; } }
		public ObjectId AppendVertex(PolylineVertex3d v) { Touch(); _vertices.Add(v); return _db == null ? ObjectId.Null : _db.Register(v, this); }
		internal override List<Point3d> Path()
		{
			var p = _vertices.Where(v => !v._erased).Select(v => v._position).ToList();
			if (_closed && p.Count > 1) p.Add(p[0]);
			return p;
		}
		public override void TransformBy(Matrix3d m) { Touch(); foreach (var v in _vertices) v.TransformBy(m); }
		public IEnumerator<ObjectId> GetEnumerator() => _vertices.Where(v => !v._erased).Select(v => v.ObjectId).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class Spline : Curve
	{
		internal List<Point3d> _fit = new List<Point3d>();
		public Spline() { }
		/// <summary>
		/// order and fitTolerance are ignored, and the spline is kept as its fit points joined by
		/// straight segments. As a result, lengths, parameters and points along it differ from
		/// ZwCAD's smooth spline.
		/// </summary>
		public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { _fit.AddRange(fitPoints); }
		public int NumFitPoints => _fit.Count;
		public Point3d GetFitPointAt(int index) => _fit[index];
		public void SetFitPointAt(int index, Point3d pt) { Touch(); _fit[index] = pt; }
		internal override List<Point3d> Path() => _fit.ToList();
		public override void TransformBy(Matrix3d m) { Touch(); _fit = _fit.Select(p => p.TransformBy(m)).ToList(); }
	}

	public partial class Circle : Curve
	{
		const int N = 360;
		internal Point3d _center;
		internal double _radius;
		public Circle() { }
		/// <summary>
		/// normal is ignored, so every circle lies parallel to the XY plane. ZwCAD orients the
		/// circle by its normal.
		/// </summary>
		public Circle(Point3d center, Vector3d normal, double radius) { _center = center; _radius = radius; }
		public Point3d Center { get => _center; set { Touch(); _center = value; } }
		public double Radius { get => _radius; set { Touch(); _radius = value; } }
		public override bool Closed { get => true; set { } }
		/// <summary>
		/// The circle is a 360-sided polygon here, so distances along it are sums of chords and
		/// fall slightly short of ZwCAD's exact arc lengths. For example, a full circle of radius 1
		/// measures about 6.28314 instead of 2π, which is about 6.28319.
		/// </summary>
		internal override List<Point3d> Path() => Enumerable.Range(0, N + 1).Select(i => _center + new Vector3d(Math.Cos(i * 2 * Math.PI / N), Math.Sin(i * 2 * Math.PI / N), 0) * _radius).ToList();
		internal override double ToSeg(double param) => param * N / (2 * Math.PI);
		internal override double ToParam(double seg) => seg * 2 * Math.PI / N;
		public override Extents3d GeometricExtents => new Extents3d(_center - new Vector3d(_radius, _radius, 0), _center + new Vector3d(_radius, _radius, 0));
		public override void TransformBy(Matrix3d m) { Touch(); var p = (_center + Vector3d.XAxis * _radius).TransformBy(m); _center = _center.TransformBy(m); _radius = _center.DistanceTo(p); }
	}

	public partial class DBPoint : Entity
	{
		internal Point3d _position;
		public DBPoint() { }
		public DBPoint(Point3d position) { _position = position; }
		public Point3d Position { get => _position; set { Touch(); _position = value; } }
		public override Extents3d GeometricExtents => new Extents3d(_position, _position);
		public override void TransformBy(Matrix3d m) { Touch(); _position = _position.TransformBy(m); }
	}

	public partial class MText : Entity
	{
		internal string _contents = "";
		internal Point3d _location;
		internal double _height = 2.5, _width, _rotation;
		internal AttachmentPoint _attachment = AttachmentPoint.TopLeft;
		internal ObjectId _style;
		public string Contents { get => _contents; set { Touch(); _contents = value ?? ""; } }
		public string Text => _contents.Replace("\\P", "\n");
		public Point3d Location { get => _location; set { Touch(); _location = value; } }
		public double TextHeight { get => _height; set { Touch(); _height = value; } }
		public double Rotation { get => _rotation; set { Touch(); _rotation = value; } }
		public AttachmentPoint Attachment { get => _attachment; set { Touch(); _attachment = value; } }
		public ObjectId TextStyleId { get => _style; set { Touch(); _style = value; } }
		public Vector3d Direction => new Vector3d(Math.Cos(_rotation), Math.Sin(_rotation), 0);
		/// <summary>Each character taken as 0.6 of the text height wide.</summary>
		public double ActualWidth => _width > 0 ? _width : Text.Split('\n').Max(l => l.Length) * 0.6 * _height;
		/// <summary>
		/// The height is estimated from the line count with fixed spacing. ZwCAD measures it from
		/// the text as drawn with its font.
		/// </summary>
		public double ActualHeight => Text.Split('\n').Length * _height * 1.6667 - _height * 0.6667;
		public override Extents3d GeometricExtents
		{
			get
			{
				int a = (int)_attachment - 1;
				double w = ActualWidth, h = ActualHeight;
				double x0 = -(a % 3) * w / 2, y0 = -h + (a / 3) * h / 2;
				var r = Matrix3d.Rotation(_rotation, Vector3d.ZAxis, _location);
				return ExtentsOf(new[] { new Point3d(x0, y0, 0), new Point3d(x0 + w, y0, 0), new Point3d(x0, y0 + h, 0), new Point3d(x0 + w, y0 + h, 0) }
					.Select(p => (p + _location.GetAsVector()).TransformBy(r)));
			}
		}
		public override void TransformBy(Matrix3d m)
		{
			Touch();
			var s = m.GetScale();
			var d = Direction.TransformBy(m);
			_location = _location.TransformBy(m); _height *= s; _width *= s;
			_rotation = new Vector2d(d.X, d.Y).Angle;
		}
	}

	public partial class DBText : Entity
	{
		internal string _text = "";
		internal Point3d _position;
		internal double _height = 2.5;
		public string TextString { get => _text; set { Touch(); _text = value ?? ""; } }
		public Point3d Position { get => _position; set { Touch(); _position = value; } }
		public Point3d AlignmentPoint { get; set; }
		/// <summary>
		/// The extents are estimated from the character count, at 0.6 of the height per character.
		/// ZwCAD measures them from the font.
		/// </summary>
		public override Extents3d GeometricExtents => ExtentsOf(new[] { _position, _position + new Vector3d(_text.Length * 0.6 * _height, _height, 0) });
		public override void TransformBy(Matrix3d m) { Touch(); _position = _position.TransformBy(m); _height *= m.GetScale(); }
	}

	public partial class AttributeReference : DBText
	{
		public string Tag { get; set; } = "";
	}

	public partial class AttributeCollection : IEnumerable<ObjectId>
	{
		internal List<AttributeReference> Items = new List<AttributeReference>();
		readonly BlockReference _owner;
		internal AttributeCollection(BlockReference owner) { _owner = owner; }
		public IEnumerator<ObjectId> GetEnumerator() => Items.Where(a => !a._erased).Select(a => a.ObjectId).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class BlockReference : Entity
	{
		internal Point3d _position;
		internal ObjectId _block;
		AttributeCollection _attributes;
		public BlockReference() { }
		public BlockReference(Point3d position, ObjectId blockTableRecord) { _position = position; _block = blockTableRecord; }
		public Point3d Position { get => _position; set { Touch(); _position = value; } }
		/// <summary>
		/// Always false here. ZwCAD reports true for references to dynamic blocks.
		/// </summary>
		public bool IsDynamicBlock => false;
		public AttributeCollection AttributeCollection => _attributes ?? (_attributes = new AttributeCollection(this));
		IEnumerable<Entity> Parts() => ((_block.Obj as BlockTableRecord)?.Items ?? new List<Entity>()).Where(e => !e._erased);
		public override Extents3d GeometricExtents => ExtentsOf(Parts().SelectMany(e => { var x = e.GeometricExtents; return new[] { x.MinPoint, x.MaxPoint }; }).Select(p => p + _position.GetAsVector()).DefaultIfEmpty(_position));
		/// <summary>
		/// Only the insertion point moves here, so any rotation or scale in the matrix is lost.
		/// ZwCAD keeps the rotation and scale in the reference.
		/// </summary>
		public override void TransformBy(Matrix3d m) { Touch(); _position = _position.TransformBy(m); }
		public override void Explode(DBObjectCollection entitySet)
		{
			foreach (var e in Parts()) entitySet.Add(e.GetTransformedCopy(Matrix3d.Displacement(_position.GetAsVector())));
		}
	}

	public partial class Hatch : Entity
	{
		internal List<ObjectIdCollection> _loops = new List<ObjectIdCollection>();
		public string PatternName { get; private set; } = "";
		public HatchPatternType PatternType { get; private set; }
		public bool Associative { get; set; }
		public double PatternScale { get; set; } = 1;
		public int NumberOfLoops => _loops.Count;
		public void SetHatchPattern(HatchPatternType type, string name) { Touch(); PatternType = type; PatternName = name; }
		public void AppendLoop(HatchLoopTypes type, ObjectIdCollection ids) { Touch(); _loops.Add(new ObjectIdCollection(ids.ToArray())); }
		public ObjectIdCollection GetAssociatedObjectIds() => new ObjectIdCollection(_loops.SelectMany(l => l).ToArray());
		/// <summary>
		/// This stub only checks that a boundary exists. ZwCAD computes the hatch fill here.
		/// </summary>
		public void EvaluateHatch(bool underEstimateNumLines)
		{
			if (_loops.Count == 0) throw new RtException(ErrorStatus.InvalidInput, "hatch has no boundary");
		}
		public override Extents3d GeometricExtents
		{
			get { var e = new Extents3d(); foreach (var id in GetAssociatedObjectIds()) e.AddExtents(((Entity)id.Obj).GeometricExtents); return e; }
		}
		/// <summary>
		/// The hatch is only marked as modified, and its geometry does not move. ZwCAD transforms
		/// the hatch.
		/// </summary>
		public override void TransformBy(Matrix3d m) => Touch();
	}

	public partial class RasterImageDef : DBObject
	{
		public string SourceFileName { get; set; } = "";
		public bool IsLoaded { get; private set; }
		public Vector2d Size { get; private set; }
		public void Load()
		{
			if (!File.Exists(SourceFileName)) throw new RtException(ErrorStatus.FileNotFound, SourceFileName);
			using (var fs = File.OpenRead(SourceFileName))
			using (var img = System.Drawing.Image.FromStream(fs)) Size = new Vector2d(img.Width, img.Height);
			IsLoaded = true;
		}
		const string DictName = "ACAD_IMAGE_DICT";
		public static ObjectId GetImageDictionary(Database db)
		{
			var nod = (DBDictionary)db.NamedObjectsDictionaryId.Obj;
			return nod.Contains(DictName) ? nod.GetAt(DictName) : ObjectId.Null;
		}
		public static ObjectId CreateImageDictionary(Database db) => ((DBDictionary)db.NamedObjectsDictionaryId.Obj).SetAt(DictName, new DBDictionary());
	}

	public partial class RasterImage : Entity
	{
		internal CoordinateSystem3d _orientation = new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
		internal ObjectId _def;
		internal Point2dCollection _clip;
		public ObjectId ImageDefId { get => _def; set { Touch(); _def = value; } }
		public CoordinateSystem3d Orientation { get => _orientation; set { Touch(); _orientation = value; } }
		public bool ImageTransparency { get; set; }
		public bool ShowImage { get; set; }
		public string Path => (_def.Obj as RasterImageDef)?.SourceFileName;
		/// <summary>
		/// Empty body here. ZwCAD switches the reactors between images and their definitions on or
		/// off.
		/// </summary>
		public static void EnableReactors(bool enable) { }
		public void AssociateRasterDef(RasterImageDef def) { Touch(); _def = def.ObjectId; def.AddReactor(this); }
		IEnumerable<Point3d> Corners()
		{
			var o = _orientation;
			return new[] { o.Origin, o.Origin + o.Xaxis, o.Origin + o.Yaxis, o.Origin + o.Xaxis + o.Yaxis };
		}
		public override Extents3d GeometricExtents => ExtentsOf(Corners());
		public override void TransformBy(Matrix3d m)
		{
			Touch();
			var o = _orientation;
			_orientation = new CoordinateSystem3d(o.Origin.TransformBy(m), o.Xaxis.TransformBy(m), o.Yaxis.TransformBy(m));
		}
	}

	public partial class CellContent
	{
		public string TextString { get; set; } = "";
	}

	public partial class CellContentsCollection : IEnumerable<CellContent>
	{
		internal List<CellContent> Items = new List<CellContent>();
		public int Count => Items.Count;
		public CellContent this[int i] => Items[i];
		public int Add() { Items.Add(new CellContent()); return Items.Count - 1; }
		public IEnumerator<CellContent> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class Cell
	{
		public CellContentsCollection Contents { get; } = new CellContentsCollection();
		public string TextString
		{
			get => Contents.Count == 0 ? "" : Contents[0].TextString;
			set { if (Contents.Count == 0) Contents.Add(); Contents[0].TextString = value ?? ""; }
		}
		public object Value { get => TextString; set => TextString = value?.ToString() ?? ""; }
	}

	public partial class Column { public double Width { get; set; } = 2.5; }
	public partial class Row { public double Height { get; set; } = 0.7; }

	public partial class CellsIndexer
	{
		readonly Table _t;
		internal CellsIndexer(Table t) { _t = t; }
		public Cell this[int row, int column] => _t._cells[row][column];
	}

	/// <summary>A table of text cells; a new one has one row and one column.</summary>
	public partial class Table : BlockReference
	{
		internal List<List<Cell>> _cells = new List<List<Cell>> { new List<Cell> { new Cell() } };
		internal List<Row> _rows = new List<Row> { new Row() };
		internal List<Column> _columns = new List<Column> { new Column() };
		public ObjectId TableStyle { get; set; }
		public int NumRows => _rows.Count;
		public int NumColumns => _columns.Count;
		public List<Column> Columns => _columns;
		public CellsIndexer Cells => new CellsIndexer(this);
		public void InsertRows(int row, double height, int rows)
		{
			Touch();
			for (int i = 0; i < rows; i++)
			{
				_rows.Insert(row, new Row { Height = height });
				_cells.Insert(row, _columns.Select(c => new Cell()).ToList());
			}
		}
		public void InsertColumns(int column, double width, int columns)
		{
			Touch();
			for (int i = 0; i < columns; i++)
			{
				_columns.Insert(column, new Column { Width = width });
				foreach (var r in _cells) r.Insert(column, new Cell());
			}
		}
		/// <summary>
		/// Empty body here. ZwCAD recomputes the table's layout.
		/// </summary>
		public void GenerateLayout() { }
		public double Width => _columns.Sum(c => c.Width);
		public double Height => _rows.Sum(r => r.Height);
		public override Extents3d GeometricExtents => new Extents3d(_position - new Vector3d(0, Height, 0), _position + new Vector3d(Width, 0, 0));
		public override void TransformBy(Matrix3d m)
		{
			base.TransformBy(m);
			var s = m.GetScale();
			foreach (var c in _columns) c.Width *= s;
			foreach (var r in _rows) r.Height *= s;
		}
	}

	public partial class Group : DBObject
	{
		internal List<Entity> _members = new List<Entity>();
		public Group() { }
		IEnumerable<Entity> Live => _members.Where(e => !e._erased && e._db != null);
		public void Append(ObjectId id)
		{
			if (!(id.Obj is Entity e)) throw new RtException(ErrorStatus.WrongObjectType);
			Touch();
			_members.Add(e);
			e.AddReactor(this);
		}
		public void Append(ObjectIdCollection ids) { foreach (ObjectId id in ids) Append(id); }
		public ObjectId[] GetAllEntityIds() => Live.Select(e => e.ObjectId).ToArray();
	}

	public partial class ViewTableRecord : SymbolTableRecord
	{
		public Point2d CenterPoint { get; set; }
		public double Width { get; set; } = 100;
		public double Height { get; set; } = 60;
		public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
		public Point3d Target { get; set; }
		public double ViewTwist { get; set; }
		internal ViewTableRecord Copy() => new ViewTableRecord { CenterPoint = CenterPoint, Width = Width, Height = Height, ViewDirection = ViewDirection, Target = Target, ViewTwist = ViewTwist };
	}
}
