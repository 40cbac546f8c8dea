using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;
using ZwSoft.ZwCAD.DatabaseServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZWGis.Tests
{
	/// <summary>Runs commands the way the host does, on a new drawing, with the user's answers as input.</summary>
	static class Cad
	{
		static bool _loaded;
		static readonly string[] Plugins = { "ZWLibrary.dll", "ZWGIS.dll", "ZW_OSM.dll" };

		public static Document NewDrawing()
		{
			if (!_loaded)
			{
				var dir = Path.GetDirectoryName(typeof(Cad).Assembly.Location);
				ZwHost.Host.Load(Plugins.Select(p => Path.Combine(dir, p)).Where(File.Exists).ToArray());
				_loaded = true;
			}
			return Application.NewDrawing();
		}

		/// <summary>Runs the command with the given input lines and returns what it printed.</summary>
		public static string Run(string command, params string[] input)
		{
			var output = new StringWriter();
			var oldOut = Console.Out; var oldIn = Console.In;
			Console.SetOut(output);
			Console.SetIn(new StringReader(string.Join("\n", input) + (input.Length > 0 ? "\n" : "")));
			try { Assert.True(ZwHost.Host.Execute(command), "unknown command " + command); }
			finally { Console.SetOut(oldOut); Console.SetIn(oldIn); }
			var failed = _dialogFailed;
			_dialogFailed = null;
			if (failed != null) throw new Exception("dialog", failed);
			return output.ToString();
		}

		/// <summary>Checks the drawing's exact entity count, as LIST prints it.</summary>
		public static void AssertEntities(int count) => Assert.Matches("(?m)^" + count + " entities$", ZwHost.Host.List());

		/// <summary>A local port that nothing listens on.</summary>
		public static int ClosedPort()
		{
			var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static Exception _dialogFailed;
		/// <summary>Once a dialog of type T shows, fill runs on it; a failure is thrown by Run, and a dialog
		/// that fill leaves open is closed.</summary>
		public static void OnDialog<T>(Action<T> fill) where T : Form
		{
			EventHandler h = null;
			h = (s, e) =>
			{
				var f = System.Windows.Forms.Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible && x.Modal);
				if (f == null) return;
				System.Windows.Forms.Application.Idle -= h;
				try { fill(f); } catch (Exception ex) { _dialogFailed = ex; }
				if (f.DialogResult == DialogResult.None) f.Close();
			};
			System.Windows.Forms.Application.Idle += h;
		}
		public static T Get<T>(Control f, string name) where T : Control => (T)f.Controls.Find(name, true).Single();
		public static void Click(Control f, string name) => Get<Button>(f, name).PerformClick();

		public static Transaction Start() => HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();

		public static BlockTableRecord Space(Transaction tr)
			=> (BlockTableRecord)tr.GetObject(HostApplicationServices.WorkingDatabase.CurrentSpaceId, OpenMode.ForWrite);

		public static T Add<T>(Transaction tr, T ent) where T : Entity
		{
			Space(tr).AppendEntity(ent);
			tr.AddNewlyCreatedDBObject(ent, true);
			return ent;
		}
	}
}
