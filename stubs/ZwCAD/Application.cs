// Stand-in for the CAD host's application and document services (ZwSoft.ZwCAD.ApplicationServices):
// one document over one in-memory drawing, system variables, and a queue of command strings
// (SendStringToExecute) run after the current command. Not the host's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.ApplicationServices
{
	public partial class DocumentLock : IDisposable
	{
		/// <summary>
		/// Locking does nothing in this stub, so Dispose has nothing to release; in the host,
		/// disposing the lock releases the document lock taken by LockDocument.
		/// </summary>
		public void Dispose() { }
	}

	public partial class DocumentCollection
	{
		public Document MdiActiveDocument { get; internal set; }
		/// <summary>
		/// Fixed at false in this stub, while the host reports true when code runs in application
		/// context, such as a session command.
		/// </summary>
		public bool IsApplicationContext => false;
	}

	public partial class Document
	{
		internal readonly Queue<string> Queued = new Queue<string>();
		internal ViewTableRecord View = new ViewTableRecord();
		internal ObjectId[] PickFirst = new ObjectId[0];
		public Database Database { get; }
		public Editor Editor { get; }
		public string Name => Database.Filename;
		public TransactionManager TransactionManager => Database.TransactionManager;
		public event EventHandler ImpliedSelectionChanged;
		internal Document(Database db) { Database = db; Editor = new Editor(this); }
		public DocumentLock LockDocument() => new DocumentLock();
		internal void SetPickFirst(ObjectId[] ids)
		{
			PickFirst = ids ?? new ObjectId[0];
			ImpliedSelectionChanged?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>
		/// The activate, wrapUpInactiveDoc and echoCommand arguments are ignored, and the string
		/// only waits in Queued until RunQueued is called; the host sends it to its command line
		/// and runs it when the current command ends.
		/// </summary>
		public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => Queued.Enqueue(command);

		/// <summary>Runs the queued strings: _ZOOM and _REGEN here, anything else through the host's
		/// command runner (Application.CommandRunner).</summary>
		public void RunQueued()
		{
			while (Queued.Count > 0)
			{
				var words = Queued.Dequeue().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				var cmd = words[0].TrimStart('_', '.', '\'').ToUpperInvariant();
				if (cmd == "ZOOM") { Zoom(words.Skip(1).Select(w => w.TrimStart('_')).ToArray()); OnViewChanged(); }
				else if (cmd == "REGEN" || cmd == "REDRAW") continue;
				else if (Application.CommandRunner == null || !Application.CommandRunner(words[0].TrimStart('_', '.', '\'')))
					Editor.WriteMessage("\nUnknown command \"" + words[0] + "\".");
			}
		}
		/// <summary>
		/// Only the S, C, E and W options are handled here; the host's ZOOM takes further options.
		/// </summary>
		void Zoom(string[] a)
		{
			var opt = a.Length > 0 ? a[0].ToUpperInvariant() : "";
			if (opt == "S" && a.Length > 1)
			{
				var f = double.Parse(a[1].TrimEnd('x', 'X'), CultureInfo.InvariantCulture);
				View.Width /= f; View.Height /= f;
			}
			else if (opt == "C" && a.Length > 1) View.CenterPoint = Editor.ParsePoint2d(a[1]);
			else if (opt == "E")
			{
				Database.UpdateExt(true);
				var min = Database.Extmin; var max = Database.Extmax;
				View.CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2);
				View.Width = Math.Max(max.X - min.X, 1e-6); View.Height = Math.Max(max.Y - min.Y, 1e-6);
			}
			else if (opt == "W" && a.Length > 2)
			{
				var p = Editor.ParsePoint2d(a[1]); var q = Editor.ParsePoint2d(a[2]);
				View.CenterPoint = new Point2d((p.X + q.X) / 2, (p.Y + q.Y) / 2);
				View.Width = Math.Abs(q.X - p.X); View.Height = Math.Abs(q.Y - p.Y);
			}
			else Editor.WriteMessage("\n_ZOOM " + string.Join(" ", a) + ": option not known here.");
		}
	}

	public static partial class Application
	{
		/// <summary>
		/// Only these four names and TEXTSTYLE are known, and the static table is shared by every
		/// drawing; the host knows many more variables.
		/// </summary>
		static readonly Dictionary<string, object> _vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
		{
			["CMDECHO"] = (short)1, ["CMDNAMES"] = "", ["LUPREC"] = (short)4, ["CVPORT"] = (short)2,
		};
		public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
		/// <summary>Set by the host: runs a command by name and says whether it knew it.</summary>
		public static Func<string, bool> CommandRunner { get; set; }

		static Application() => NewDrawing();
		/// <summary>Starts a new empty drawing as the active document.</summary>
		public static Document NewDrawing()
		{
			var db = new Database(true, false);
			HostApplicationServices.WorkingDatabase = db;
			var doc = DocumentManager.MdiActiveDocument = new Document(db);
			DocumentManager.OnCreated(doc);
			return doc;
		}

		public static object GetSystemVariable(string name)
		{
			var db = HostApplicationServices.WorkingDatabase;
			switch (name.ToUpperInvariant())
			{
				case "TEXTSTYLE": return ((SymbolTableRecord)db.Textstyle.Obj).Name;
			}
			if (_vars.TryGetValue(name, out var val)) return val;
			throw new ArgumentException("unknown system variable " + name);
		}
		public static void SetSystemVariable(string name, object value)
		{
			var db = HostApplicationServices.WorkingDatabase;
			switch (name.ToUpperInvariant())
			{
				case "TEXTSTYLE": db.Textstyle = ((TextStyleTable)db.TextStyleTableId.Obj)[value.ToString()]; return;
			}
			if (!_vars.ContainsKey(name)) throw new ArgumentException("unknown system variable " + name);
			_vars[name] = value is int i ? (short)i : value;
		}

		public static DialogResult ShowModalDialog(Form form) => form.ShowDialog();
	}
}
