/*
 * Appends three strings to a rectangle's extension record under one key, reads them back and
 * checks their count and order, then erases the rectangle and commits.
 */
using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTests;

namespace ZWLibrary.Test
{
	/// <summary>
	/// Tests XRecord
	/// </summary>
	public class T_XRecord : T_TestCase
	{
		Polyline rect;
		public override ErrorStatus Initialize()
		{
			base.startTransaction();
			rect = new Polyline();
			rect.SetDatabaseDefaults();
			rect.AddVertexAt(0, new Point2d(100, 100), 0, 0, 0);
			rect.AddVertexAt(1, new Point2d(200, 100), 0, 0, 0);
			rect.AddVertexAt(2, new Point2d(200, 200), 0, 0, 0);
			rect.AddVertexAt(3, new Point2d(100, 200), 0, 0, 0);
			rect.Closed = true;

			// Base class Add places the rectangle in the drawing within the open transaction.
			base.Add(rect);

			return ErrorStatus.OK;
		}

		public override void Evaluate()
		{
			// GetCurrentMethod().Name yields "Evaluate" here, so all four calls use the same
			// record key.
			XRecord.Append(rect, System.Reflection.MethodBase.GetCurrentMethod().Name, "1", tr);
			XRecord.Append(rect, System.Reflection.MethodBase.GetCurrentMethod().Name, "2", tr);
			XRecord.Append(rect, System.Reflection.MethodBase.GetCurrentMethod().Name, "3", tr);
			List<string> readRec;
			XRecord.Read(rect, System.Reflection.MethodBase.GetCurrentMethod().Name, tr, out readRec);
			// Reading back "1", "2", "3" at indexes 0 to 2 shows that Append keeps insertion
			// order.
			ZWAssert.Equals(readRec.Count, 3);
			ZWAssert.Equals(readRec[0], "1");
			ZWAssert.Equals(readRec[1], "2");
			ZWAssert.Equals(readRec[2], "3");
		}

		public override ErrorStatus Finalize()
		{
			rect.Erase();
			tr.Commit();
			return ErrorStatus.OK;
		}
	}
}
