using System;
using System.IO;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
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
			return output.ToString();
		}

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
