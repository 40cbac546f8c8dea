using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
	/// <summary>
	/// Selection sets of the active document. Each query returns an empty collection when nothing
	/// is found, except ByCrossingPoligon, which returns null.
	/// </summary>
	public static class SSGet
	{
		static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

		static ObjectIdCollection Ids(PromptSelectionResult res)
		{
			if (res.Status != PromptStatus.OK) return new ObjectIdCollection();
			return new ObjectIdCollection(res.Value.GetObjectIds());
		}

		/// <summary>
		/// Asks the user to select objects.
		/// </summary>
		public static ObjectIdCollection Select(string prompt)
		{
			var opts = new PromptSelectionOptions();
			opts.MessageForAdding = prompt;
			return Ids(Ed.GetSelection(opts));
		}

		public static ObjectIdCollection All() => Ids(Ed.SelectAll());

		public static ObjectIdCollection ByLayer(string layer)
			=> Ids(Ed.SelectAll(new SelectionFilter(new[] { new TypedValue((int)DxfCode.LayerName, layer) })));

		/// <summary>
		/// Objects that hold xdata of the given application.
		/// </summary>
		public static ObjectIdCollection ByXData(string appName)
			=> Ids(Ed.SelectAll(new SelectionFilter(new[] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName) })));

		public static ObjectIdCollection ByCrossingPoligon(Point3dCollection polygon)
		{
			var res = Ed.SelectCrossingPolygon(polygon);
			if (res.Status != PromptStatus.OK) return null;
			return Ids(res);
		}

		/// <summary>
		/// The pickfirst set.
		/// </summary>
		public static ObjectIdCollection GetActive() => Ids(Ed.SelectImplied());

		public static void SetSelected(ObjectIdCollection ids)
		{
			var arr = new ObjectId[ids.Count];
			ids.CopyTo(arr, 0);
			Ed.SetImpliedSelection(arr);
		}

		public static void ClearSelection() => Ed.SetImpliedSelection(new ObjectId[0]);
	}
}
