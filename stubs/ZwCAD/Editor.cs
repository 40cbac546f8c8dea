// Stand-in for the CAD host's editor (ZwSoft.ZwCAD.EditorInput): messages go to standard output,
// each prompt prints its message and reads one line of standard input (a point "x,y[,z]", a number,
// a word, an entity by its hex handle, a selection as handles or ALL; an empty line answers None,
// end of input answers Cancel). Not the host's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
	public enum PromptStatus { None = 5000, Modeless = 5027, Other = 5028, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }
	public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }
	[Flags]
	public enum UserInputControls
	{
		Default = 0, NoZeroResponseAccepted = 1, NoNegativeResponseAccepted = 2, DoNotEchoCancelForCtrlC = 4, DoNotUpdateLastPoint = 8,
		NoDwgLimitsChecking = 16, NoZDirectionOrtho = 32, NullResponseAccepted = 64, Accept3dCoordinates = 128, AcceptMouseUpAsPoint = 256,
		AnyBlankTerminatesInput = 512, InitialBlankTerminatesInput = 1024, AcceptOtherInputString = 2048, GovernedByUCSDetect = 4096,
		GovernedByOrthoMode = 8192, UseBasePointElevation = 16384
	}

	public partial class Keyword { public string GlobalName { get; internal set; } public string LocalName { get; internal set; } }
	public partial class KeywordCollection : List<Keyword>
	{
		public void Add(string globalName) => Add(globalName, globalName, globalName);
		/// <summary>
		/// displayName is dropped here, so prompts list the local name instead. ZwCAD shows the
		/// display name in the keyword list.
		/// </summary>
		public void Add(string globalName, string localName, string displayName) => Add(new Keyword { GlobalName = globalName, LocalName = localName });
		/// <summary>
		/// A word matches a keyword only when it is spelled in full in this stub. ZwCAD also
		/// accepts the short form of the keyword that its capital letters mark.
		/// </summary>
		internal Keyword Match(string word) => this.FirstOrDefault(k => string.Equals(k.GlobalName, word, StringComparison.OrdinalIgnoreCase) || string.Equals(k.LocalName, word, StringComparison.OrdinalIgnoreCase));
	}

	public abstract partial class PromptOptions
	{
		protected PromptOptions(string message) { Message = message; }
		public string Message { get; set; }
		public KeywordCollection Keywords { get; } = new KeywordCollection();
		public bool AppendKeywordsToMessage { get; set; } = true;
		public bool AllowNone { get; set; }
		/// <summary>
		/// This stub uses the global names as the local names and ignores the bracketed list in the
		/// message. ZwCAD reads the displayed keywords from that bracketed list.
		/// </summary>
		public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
		{
			Message = messageAndKeywords;
			foreach (var k in globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Keywords.Add(k);
		}
		internal string FullMessage => Message + (AppendKeywordsToMessage && Keywords.Count > 0 && !Message.Contains("[") ? " [" + string.Join("/", Keywords.Select(k => k.LocalName)) + "]" : "");
	}
	public partial class PromptEntityOptions : PromptOptions
	{
		internal readonly List<KeyValuePair<Type, bool>> Allowed = new List<KeyValuePair<Type, bool>>();
		internal string Reject = "";
		public PromptEntityOptions(string message) : base(message) { }
		public void SetRejectMessage(string message) => Reject = message;
		public void AddAllowedClass(Type type, bool exactMatch) => Allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch));
	}
	public partial class PromptPointOptions : PromptOptions
	{
		public PromptPointOptions(string message) : base(message) { }
		public Point3d BasePoint { get; set; }
		public bool UseBasePoint { get; set; }
	}
	public partial class PromptCornerOptions : PromptPointOptions
	{
		public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; UseBasePoint = true; }
	}
	public partial class PromptNumericalOptions : PromptOptions
	{
		protected PromptNumericalOptions(string message) : base(message) { }
		public bool AllowZero { get; set; } = true;
		public bool AllowNegative { get; set; } = true;
		public bool UseDefaultValue { get; set; }
	}
	public partial class PromptIntegerOptions : PromptNumericalOptions
	{
		public PromptIntegerOptions(string message) : base(message) { }
		public int DefaultValue { get; set; }
		public int LowerLimit { get; set; } = int.MinValue;
		public int UpperLimit { get; set; } = int.MaxValue;
	}
	public partial class PromptDoubleOptions : PromptNumericalOptions
	{
		public PromptDoubleOptions(string message) : base(message) { }
		public double DefaultValue { get; set; }
	}
	public partial class PromptStringOptions : PromptOptions
	{
		public PromptStringOptions(string message) : base(message) { }
		public bool AllowSpaces { get; set; }
		public string DefaultValue { get; set; } = "";
		public bool UseDefaultValue { get; set; }
	}
	public partial class PromptSelectionOptions
	{
		public string MessageForAdding { get; set; } = "Select objects: ";
		public bool SingleOnly { get; set; }
	}

	public partial class PromptResult
	{
		internal PromptResult(PromptStatus status, string text = "") { Status = status; StringResult = text; }
		public PromptStatus Status { get; }
		public string StringResult { get; }
	}
	public partial class PromptEntityResult : PromptResult
	{
		internal PromptEntityResult(PromptStatus s, string text = "", ObjectId id = default(ObjectId), Point3d pick = default(Point3d)) : base(s, text) { ObjectId = id; PickedPoint = pick; }
		public ObjectId ObjectId { get; }
		public Point3d PickedPoint { get; }
	}
	public partial class PromptPointResult : PromptResult
	{
		internal PromptPointResult(PromptStatus s, string text = "", Point3d value = default(Point3d)) : base(s, text) { Value = value; }
		public Point3d Value { get; }
	}
	public partial class PromptIntegerResult : PromptResult
	{
		internal PromptIntegerResult(PromptStatus s, string text = "", int value = 0) : base(s, text) { Value = value; }
		public int Value { get; }
	}
	public partial class PromptDoubleResult : PromptResult
	{
		internal PromptDoubleResult(PromptStatus s, string text = "", double value = 0) : base(s, text) { Value = value; }
		public double Value { get; }
	}
	public partial class SelectedObject
	{
		internal SelectedObject(ObjectId id) { ObjectId = id; }
		public ObjectId ObjectId { get; }
	}
	public partial class SelectionSet : IEnumerable<SelectedObject>
	{
		readonly ObjectId[] _ids;
		SelectionSet(ObjectId[] ids) { _ids = ids; }
		public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids.ToArray());
		public ObjectId[] GetObjectIds() => _ids.ToArray();
		public IEnumerator<SelectedObject> GetEnumerator() => _ids.Select(i => new SelectedObject(i)).GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}
	public partial class PromptSelectionResult : PromptResult
	{
		internal PromptSelectionResult(PromptStatus s, SelectionSet value = null) : base(s) { Value = value; }
		public SelectionSet Value { get; }
	}

	/// <summary>Filters by entity type name (code 0), layer (8) and xdata application (1001); comma
	/// lists and * wildcards allowed.</summary>
	public partial class SelectionFilter
	{
		readonly TypedValue[] _values;
		public SelectionFilter(TypedValue[] values) { _values = values; }
		internal bool Accepts(Entity e)
		{
			foreach (var v in _values)
			{
				var pattern = v.Value?.ToString() ?? "";
				switch (v.TypeCode)
				{
					case 0: if (!Like(DxfName(e), pattern)) return false; break;
					case 8: if (!Like(e.Layer, pattern)) return false; break;
					case 1001: if (!pattern.Split(',').Any(p => e.GetXDataForApplication(p.Trim()) != null) && !(pattern == "*" && e.XData != null)) return false; break;
				}
			}
			return true;
		}
		static bool Like(string s, string pattern) => pattern.Split(',').Any(p =>
			System.Text.RegularExpressions.Regex.IsMatch(s, "^" + System.Text.RegularExpressions.Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
		internal static string DxfName(Entity e)
		{
			switch (e)
			{
				case Polyline _: return "LWPOLYLINE";
				case Polyline3d _: return "POLYLINE";
				case DBPoint _: return "POINT";
				case Table _: return "ACAD_TABLE";
				case BlockReference _: return "INSERT";
				case RasterImage _: return "IMAGE";
				case AttributeReference _: return "ATTRIB";
				case DBText _: return "TEXT";
				default: return e.GetType().Name.ToUpperInvariant();
			}
		}
	}

	public partial class PointMonitorContext { public bool PointComputed => false; }
	public partial class PointMonitorEventArgs : EventArgs
	{
		public PointMonitorContext Context { get; } = new PointMonitorContext();
		/// <summary>
		/// Empty body, so no tooltip appears. ZwCAD adds the text to the tooltip at the cursor.
		/// </summary>
		public void AppendToolTipText(string text) { }
	}
	public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);

	public abstract partial class Jig
	{
		protected abstract SamplerStatus Sampler(JigPrompts prompts);
		internal SamplerStatus RunSampler(JigPrompts p) => Sampler(p);
		internal virtual void RunUpdate() { }
	}
	public abstract partial class EntityJig : Jig
	{
		protected EntityJig(Entity entity) { Entity = entity; }
		protected Entity Entity { get; }
		protected abstract bool Update();
		internal override void RunUpdate() => Update();
	}
	public partial class JigPromptPointOptions : PromptPointOptions
	{
		public JigPromptPointOptions() : base("") { }
		public UserInputControls UserInputControls { get; set; }
	}
	public partial class JigPrompts
	{
		readonly Editor _ed;
		internal PromptResult Last;
		internal JigPrompts(Editor ed) { _ed = ed; }
		public PromptPointResult AcquirePoint(JigPromptPointOptions options) { var r = _ed.GetPoint(options); Last = r; return r; }
	}

	public partial class Editor
	{
		readonly Document _doc;
		internal Editor(Document doc) { _doc = doc; }
		public Document Document => _doc;
		public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
		/// <summary>
		/// Nothing in this stub raises this event. ZwCAD raises it as the cursor moves over the
		/// drawing.
		/// </summary>
		public event PointMonitorEventHandler PointMonitor;

		public void WriteMessage(string message, params object[] parameter)
		{
			Console.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
			Console.Out.Flush();
		}
		/// <summary>
		/// Empty body here. ZwCAD refreshes the drawing display.
		/// </summary>
		public void UpdateScreen() { }

		/// <summary>Prints the prompt and reads one answer; null at end of input.</summary>
		internal string Ask(string message)
		{
			WriteMessage(message);
			var line = Console.In.ReadLine();
			Console.WriteLine(line == null ? "*Cancel*" : line);
			return line?.Trim();
		}
		internal static bool TryPoint(string s, out Point3d p)
		{
			p = default(Point3d);
			var parts = s.Split(',');
			if (parts.Length < 2 || parts.Length > 3) return false;
			var v = new double[3];
			for (int i = 0; i < parts.Length; i++)
				if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
			p = new Point3d(v);
			return true;
		}
		internal static Point2d ParsePoint2d(string s) { TryPoint(s, out var p); return new Point2d(p.X, p.Y); }
		static bool Done(string line, PromptOptions o, out PromptStatus status, out string word)
		{
			word = line ?? "";
			if (line == null) { status = PromptStatus.Cancel; return true; }
			if (line.Length == 0) { status = PromptStatus.None; return true; }
			var k = o?.Keywords.Match(line);
			if (k != null) { status = PromptStatus.Keyword; word = k.GlobalName; return true; }
			status = PromptStatus.OK;
			return false;
		}

		/// <summary>
		/// BasePoint and UseBasePoint are never read here. ZwCAD draws a rubber-band line from the
		/// base point while the user picks.
		/// </summary>
		public PromptPointResult GetPoint(PromptPointOptions o)
		{
			while (true)
			{
				var line = Ask(o.FullMessage);
				if (Done(line, o, out var s, out var w)) return new PromptPointResult(s, w);
				if (TryPoint(line, out var p)) return new PromptPointResult(PromptStatus.OK, line, p);
				WriteMessage("\nPoint or option keyword required.");
			}
		}
		public PromptPointResult GetCorner(PromptCornerOptions o) => GetPoint(o);

		public PromptIntegerResult GetInteger(PromptIntegerOptions o)
		{
			while (true)
			{
				var line = Ask(o.FullMessage);
				if (Done(line, o, out var s, out var w))
					return s == PromptStatus.None && o.UseDefaultValue ? new PromptIntegerResult(PromptStatus.OK, "", o.DefaultValue) : new PromptIntegerResult(s, w);
				if (int.TryParse(line, out var v) && (o.AllowZero || v != 0) && (o.AllowNegative || v >= 0) && v >= o.LowerLimit && v <= o.UpperLimit)
					return new PromptIntegerResult(PromptStatus.OK, line, v);
				WriteMessage("\nRequires a valid integer.");
			}
		}
		public PromptDoubleResult GetDouble(PromptDoubleOptions o)
		{
			while (true)
			{
				var line = Ask(o.FullMessage);
				if (Done(line, o, out var s, out var w))
					return s == PromptStatus.None && o.UseDefaultValue ? new PromptDoubleResult(PromptStatus.OK, "", o.DefaultValue) : new PromptDoubleResult(s, w);
				if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && (o.AllowZero || v != 0) && (o.AllowNegative || v >= 0))
					return new PromptDoubleResult(PromptStatus.OK, line, v);
				WriteMessage("\nRequires a valid number.");
			}
		}
		public PromptResult GetString(PromptStringOptions o)
		{
			var line = Ask(o.FullMessage);
			if (line == null) return new PromptResult(PromptStatus.Cancel);
			if (line.Length == 0 && o.UseDefaultValue) line = o.DefaultValue;
			return new PromptResult(PromptStatus.OK, o.AllowSpaces ? line : line.Split(' ')[0]);
		}

		internal DBObject Lookup(string handle)
		{
			try { return _doc.Database.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0).Obj; }
			catch (Exception) { return null; }
		}
		public PromptEntityResult GetEntity(PromptEntityOptions o)
		{
			while (true)
			{
				var line = Ask(o.FullMessage);
				if (Done(line, o, out var s, out var w)) return new PromptEntityResult(s, w);
				if (!(Lookup(line) is Entity e) || e.IsErased) { WriteMessage("\nNo entity with handle " + line + "."); continue; }
				if (o.Allowed.Count > 0 && !o.Allowed.Any(a => a.Value ? e.GetType() == a.Key : a.Key.IsInstanceOfType(e))) { WriteMessage("\n" + o.Reject); continue; }
				// The picked point is made up from the entity: the start point of a curve, else
				// the lower corner of its extents, else the origin. ZwCAD returns the point the
				// user actually clicked.
				var pick = e.Bounds?.MinPoint ?? Point3d.Origin;
				if (e is Curve c) pick = c.StartPoint;
				return new PromptEntityResult(PromptStatus.OK, line, e.ObjectId, pick);
			}
		}

		IEnumerable<Entity> Space(SelectionFilter f) => _doc.Database.ModelEntities().Where(e => f == null || f.Accepts(e));
		static PromptSelectionResult Result(IEnumerable<Entity> found)
		{
			var ids = found.Select(e => e.ObjectId).ToArray();
			return ids.Length == 0 ? new PromptSelectionResult(PromptStatus.Error) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
		}
		public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
		public PromptSelectionResult GetSelection(PromptSelectionOptions o) => GetSelection(o, null);
		public PromptSelectionResult GetSelection(PromptSelectionOptions o, SelectionFilter filter)
		{
			var line = Ask(o.MessageForAdding);
			if (line == null) return new PromptSelectionResult(PromptStatus.Cancel);
			if (line.Length == 0) return new PromptSelectionResult(PromptStatus.Error);
			if (line.Equals("ALL", StringComparison.OrdinalIgnoreCase)) return Result(Space(filter));
			var picked = line.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Lookup).OfType<Entity>()
				.Where(e => !e.IsErased && (filter == null || filter.Accepts(e))).Distinct();
			if (o.SingleOnly) picked = picked.Take(1);
			return Result(picked);
		}
		public PromptSelectionResult SelectAll() => Result(Space(null));
		public PromptSelectionResult SelectAll(SelectionFilter filter) => Result(Space(filter));
		public PromptSelectionResult SelectImplied()
			=> Result(_doc.PickFirst.Where(i => i.IsValid && !i.IsErased).Select(i => i.Obj).OfType<Entity>());
		public void SetImpliedSelection(ObjectId[] ids) => _doc.SetPickFirst(ids);
		public void SetImpliedSelection(SelectionSet set) => _doc.SetPickFirst(set?.GetObjectIds());

		public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) => SelectCrossingPolygon(polygon, null);
		/// <summary>
		/// Every model-space entity is tested here. ZwCAD's crossing selection only finds objects
		/// that are visible in the current view.
		/// </summary>
		public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter)
			=> Result(Space(filter).Where(e => Area.Crosses(Area.Outline(e), polygon.ToList())));

		public ViewTableRecord GetCurrentView() => _doc.View.Copy();
		public void SetCurrentView(ViewTableRecord view) { _doc.View = view.Copy(); _doc.OnViewChanged(); }

		/// <summary>
		/// Sampler runs once here, and Update runs at most once, after an OK point. ZwCAD calls
		/// both repeatedly as the cursor moves, until the user picks or cancels.
		/// </summary>
		public PromptResult Drag(Jig jig)
		{
			var prompts = new JigPrompts(this);
			var status = jig.RunSampler(prompts);
			var r = prompts.Last ?? new PromptResult(PromptStatus.Error);
			if (r.Status == PromptStatus.OK && status != SamplerStatus.Cancel) jig.RunUpdate();
			return r;
		}
	}

	/// <summary>Plane tests behind the crossing selections.</summary>
	static class Area
	{
		internal static Point3dCollection Box(Point3d a, Point3d b)
			=> new Point3dCollection(new[] { a, new Point3d(b.X, a.Y, 0), b, new Point3d(a.X, b.Y, 0) });
		internal static List<Point3d> Outline(Entity e)
		{
			if (e is Curve c) return c.Path();
			var x = e.GeometricExtents;
			return Box(x.MinPoint, x.MaxPoint).ToList();
		}
		internal static bool Inside(Point3d p, List<Point3d> poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
				if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
					inside = !inside;
			return inside;
		}
		static double Cross(Point3d o, Point3d a, Point3d b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
		static bool Intersect(Point3d a, Point3d b, Point3d c, Point3d d)
			=> Cross(a, b, c) * Cross(a, b, d) <= 0 && Cross(c, d, a) * Cross(c, d, b) <= 0
			&& Math.Max(a.X, b.X) >= Math.Min(c.X, d.X) && Math.Max(c.X, d.X) >= Math.Min(a.X, b.X)
			&& Math.Max(a.Y, b.Y) >= Math.Min(c.Y, d.Y) && Math.Max(c.Y, d.Y) >= Math.Min(a.Y, b.Y);
		internal static bool Crosses(List<Point3d> shape, List<Point3d> poly)
		{
			if (shape.Any(p => Inside(p, poly))) return true;
			if (shape.Count > 2 && poly.Any(p => Inside(p, shape))) return true;
			for (int i = 0; i + 1 < shape.Count; i++)
				for (int j = 0; j < poly.Count; j++)
					if (Intersect(shape[i], shape[i + 1], poly[j], poly[(j + 1) % poly.Count])) return true;
			return false;
		}
	}
}
