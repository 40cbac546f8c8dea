/*
 * Applies every decorator to every drawn object inside one transaction. Evaluate opens the current
 * space for write and goes decorator by decorator, calling each one once per object id after
 * giving it the transaction and the space. It then commits.
 */
using System.Collections.Generic;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;


namespace ZWGIS
{
	public abstract class ZWGisDecorator
	{
		public BlockTableRecord Space { get; set; }
		public Transaction Tr { get; set; }
		public abstract ErrorStatus Evaluate(ObjectId id);
	}

	public class ZWGisDecorators : List<ZWGisDecorator>
	{
		ObjectIdCollection _drawn;
		public ZWGisDecorators(ObjectIdCollection drawn)
		{
			_drawn = drawn;
		}

		public new void Add(ZWGisDecorator decorator)
		{
			// Because this hides List.Add rather than overriding it, adding through a
			// List<ZWGisDecorator> reference skips the null check.
			if (decorator == null) { return; }
			base.Add(decorator);
		}

		public void Evaluate()
		{
			Database db = HostApplicationServices.WorkingDatabase;
			Transaction tr = db.TransactionManager.StartTransaction();
			using (tr)
			{
				// The total number of steps is objects times decorators, so 10 objects and 3
				// decorators give 30 steps.
				ZWLibrary.ProgressBar progressBar = new ZWLibrary.ProgressBar(ZWGis_Text.Get("IDS_Formating_ProgressBar"), _drawn.Count * Count);
				BlockTableRecord space = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
				foreach (ZWGisDecorator g in this)
				{
					foreach (ObjectId o in _drawn)
					{
						g.Tr = tr;
						g.Space = space;
						g.Evaluate(o);
						progressBar.Step();
					}
				}
				progressBar.Stop();
				tr.Commit();
			}
		}
	}
}
