/*
 * Builds two overlapping closed square polylines, joins them into a group inside one shared
 * transaction, checks that one group is found, then erases them and commits.
 */
using System;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Colors;
using ZWTests;

namespace ZWLibrary.Test
{
	class T_GroupCreator : T_TestCase
	{
		public override ErrorStatus Initialize()
		{
			// Opens the base class transaction `tr`, which stays open until Finalize commits it,
			// so Evaluate reads uncommitted objects.
			startTransaction();
			Polyline rect1 = new Polyline();
			rect1.SetDatabaseDefaults();
			rect1.AddVertexAt(0, new Point2d(100, 100), 0, 0, 0);
			rect1.AddVertexAt(1, new Point2d(200, 100), 0, 0, 0);
			rect1.AddVertexAt(2, new Point2d(200, 200), 0, 0, 0);
			rect1.AddVertexAt(3, new Point2d(100, 200), 0, 0, 0);
			rect1.Closed = true;

			Polyline rect2 = new Polyline();
			rect2.SetDatabaseDefaults();
			rect2.AddVertexAt(0, new Point2d(150, 150), 0, 0, 0);
			rect2.AddVertexAt(1, new Point2d(250, 150), 0, 0, 0);
			rect2.AddVertexAt(2, new Point2d(250, 250), 0, 0, 0);
			rect2.AddVertexAt(3, new Point2d(150, 250), 0, 0, 0);
			rect2.Closed = true;

			Database db = HostApplicationServices.WorkingDatabase;
			// The current space is opened for write because both rectangles are appended to it.
			BlockTableRecord recSpace = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

			recSpace.AppendEntity(rect1);
			// Registering the new entity with the transaction makes it part of the transaction's
			// commit.
			tr.AddNewlyCreatedDBObject(rect1, true);

			recSpace.AppendEntity(rect2);
			tr.AddNewlyCreatedDBObject(rect2, true);

			// The ObjectIds are read only after AppendEntity, since an entity gets its id when it
			// joins the database.
			ids.Add(rect1.ObjectId);
			ids.Add(rect2.ObjectId);

			GroupCreator.Join(ids, tr);
			return ErrorStatus.OK;
		}

		public override void Evaluate()
		{
			// The two joined rectangles are expected to belong to exactly one group.
			ZWAssert.Equals(GroupReader.GetGroups(ids, tr).Count, 1);
		}
		public override ErrorStatus Finalize()
		{
			EraseDrawn();
			tr.Commit();
			return ErrorStatus.OK;
		}
	}
}
