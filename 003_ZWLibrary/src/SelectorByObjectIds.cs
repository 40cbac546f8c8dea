/*
 * Collects object ids from any number of Add calls and, through the base Selector, makes them the
 * editor's implied selection with repeats dropped.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
	public class SelectorByObjectIds : Selector
	{
		/// <summary>
		/// Множество объектов для выделения
		/// </summary>
		ObjectIdCollection _items = new ObjectIdCollection();

		/// <summary>
		/// Duplicates are removed here in first-seen order; Add keeps every id it gets.
		/// </summary>
		protected override ObjectIdCollection GetIds()
		{
			ObjectIdCollection col = new ObjectIdCollection();
			foreach (ObjectId id in _items)
			{
				if (!col.Contains(id))
					col.Add(id);
			}
			return col;
		}

		public void Add(ObjectIdCollection items)
		{
			foreach (ObjectId id in items)
				_items.Add(id);
		}

		public void Add(ObjectId[] items)
		{
			foreach (ObjectId id in items)
				_items.Add(id);
		}

		public static void Select(ObjectIdCollection entities)
		{
			// A null collection does nothing; an empty one makes the base class clear the
			// selection.
			if (entities == null) return;

			var sr = new SelectorByObjectIds();
			sr.Add(entities);
			sr.SetPickFirst();
		}
	}
}
