using ZwSoft.ZwCAD.DatabaseServices;

using Ex = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWLibrary
{
	/// <summary>
	/// Класс содержит вспомогательные функции для 
	/// выделения объектов в AutoCAD.
	/// </summary>
	public abstract class Selector
	{
		/// <summary>
		/// Возвращает множество ObjectId для последующего
		/// выделения элементов на экране пользователем
		/// </summary>
		/// <returns></returns>
		protected abstract ObjectIdCollection GetIds();

		/// <summary>
		/// Подсвечивает элементы на экране
		/// </summary>
		public virtual void SetPickFirst()
		{
			var doc = Ex.DocumentManager.MdiActiveDocument;
			var ids = GetIds();
			// An empty set clears the current selection instead of setting an empty implied
			// selection.
			if (ids.Count == 0)
			{
				SSGet.ClearSelection();
				return;
			}
			// SetImpliedSelection takes an array, so the collection is copied.
			var oids = new ObjectId[ids.Count];
			ids.CopyTo(oids, 0);

			doc.Editor.SetImpliedSelection(oids);
		}

	}
}
