/*
 * Creates lines and two-vertex polylines and appends them to a block table record within the
 * caller's transaction. Every shape goes through Add, which applies database defaults. When no
 * space is given, Add falls back to the working database's current space, then registers the
 * entity with the transaction.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;


namespace ZWLibrary
{
	public class ZWDrawer
	{
		public static ErrorStatus AddLine(Point2d sp, Point2d ep, Transaction tr
			, out Line line, BlockTableRecord space = null)
		{
			// 2D points are placed at Z = 0, so (1,2)-(3,4) becomes a line from (1,2,0) to
			// (3,4,0).
			line = new Line(
				 new Point3d(sp.X, sp.Y, 0d)
				, new Point3d(ep.X, ep.Y, 0d)
			);

			return Add(line, tr, space);
		}

		public static ErrorStatus AddLine(Point3d sp, Point3d ep, Transaction tr
			, out Line line, BlockTableRecord space = null)
		{
			line = new Line(sp, ep);

			return Add(line, tr, space);
		}

		public static ErrorStatus Add(Entity ent, Transaction tr
			, BlockTableRecord space = null)
		{
			ent.SetDatabaseDefaults();

			if (space == null)
			{
				Database db = HostApplicationServices.WorkingDatabase;
				// The space is opened for write in the caller's transaction, which must be
				// committed to keep the entity.
				space = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
			}

			space.AppendEntity(ent);
			tr.AddNewlyCreatedDBObject(ent, true);

			return ErrorStatus.OK;
		}

		public static ErrorStatus AddPolyline(Point2d p1, Point2d p2, Transaction tr, out Polyline polyline
			, BlockTableRecord space = null)
		{
			polyline = new Polyline();
			polyline.AddVertexAt(0, p1, 0d, 0d, 0d);
			polyline.AddVertexAt(1, p2, 0d, 0d, 0d);

			return Add(polyline, tr, space);
		}
	}
}
