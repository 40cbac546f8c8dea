using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTests;

namespace ZWGis.Tests
{
	public class LibraryTests
	{
		static Polyline Square(double x, double y, double side)
		{
			var pl = new Polyline();
			pl.AddVertexAt(0, new Point2d(x, y), 0, 0, 0);
			pl.AddVertexAt(1, new Point2d(x + side, y), 0, 0, 0);
			pl.AddVertexAt(2, new Point2d(x + side, y + side), 0, 0, 0);
			pl.AddVertexAt(3, new Point2d(x, y + side), 0, 0, 0);
			pl.Closed = true;
			return pl;
		}

		[Fact]
		public void Ztt_runs_the_three_library_tests_and_leaves_no_entities()
		{
			Cad.NewDrawing();
			var output = Cad.Run("ztt");
			Assert.Contains("T_ActiveView: OK", output);
			Assert.Contains("T_GroupCreator: OK", output);
			Assert.Contains("T_XRecord: OK", output);
			Assert.Contains("3 passed, 0 failed", output);
			Assert.Contains("0 entities", ZwHost.Host.List());
		}

		class Failing : T_TestCase { public override void Evaluate() => ZWAssert.Equals(1, 2); }
		class Passing : T_TestCase { public override void Evaluate() => ZWAssert.Equals(0.1 + 0.2, 0.3, 1e-9); }
		class Suite : T_TestSuite { public Suite() { _tests.Add(typeof(Failing)); _tests.Add(typeof(Passing)); } }

		[Fact]
		public void Suite_reports_a_failing_assert_with_its_test_and_goes_on()
		{
			Cad.NewDrawing();
			var output = new System.IO.StringWriter();
			var old = Console.Out;
			Console.SetOut(output);
			try { new Suite().Evaluate(); } finally { Console.SetOut(old); }
			Assert.Contains("Failing: FAILED (Evaluate) expected 2, got 1", output.ToString());
			Assert.Contains("Passing: OK", output.ToString());
			Assert.Contains("1 passed, 1 failed", output.ToString());
		}

		[Fact]
		public void XRecord_splits_long_text_and_reads_back_appended_slices_in_order()
		{
			Assert.Equal(new[] { 45000, 45000, 10000 }, XRecord.Split(new string('x', 100000), 45000).Select(s => s.Length));
			Assert.Empty(XRecord.Split("", 10));
			Cad.NewDrawing();
			using (var tr = Cad.Start())
			{
				var pl = Cad.Add(tr, Square(0, 0, 1));
				Assert.False(XRecord.Has(pl, "k", tr));
				var text = new string('a', 45000) + "bc";
				XRecord.Append(pl, "k", text, tr);
				XRecord.Append(pl, "k", "d", tr);
				XRecord.Read(pl, "k", tr, out List<string> read);
				Assert.Equal(new[] { 45000, 2, 1 }, read.Select(s => s.Length));
				Assert.Equal(text + "d", string.Concat(read));
				XRecord.Read(pl, "other", tr, out read);
				Assert.Empty(read);
			}
		}

		[Fact]
		public void XData_is_saved_read_and_removed_per_application()
		{
			Cad.NewDrawing();
			using (var tr = Cad.Start())
			{
				var id = Cad.Add(tr, new DBPoint(new Point3d(1, 2, 0))).ObjectId;
				XData.Save(id, new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "A"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "a1")), "A", tr);
				XData.Save(id, new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "B"), new TypedValue((int)DxfCode.ExtendedDataInteger32, 7)), "B", tr);
				Assert.Contains("A", XDatas.Names);
				Assert.Equal("a1", XData.Get(id, "A", tr).AsArray()[1].Value);
				Assert.Equal(ErrorStatus.OK, XData.Remove(id, "A", tr));
				Assert.Null(XData.Get(id, "A", tr));
				Assert.Equal(7, XData.Get(id, "B", tr).AsArray()[1].Value);
			}
		}

		[Fact]
		public void Groups_join_entities_and_are_found_from_each_member_until_rolled_back()
		{
			Cad.NewDrawing();
			var tr = Cad.Start();
			var ids = new ObjectIdCollection { Cad.Add(tr, Square(0, 0, 1)).ObjectId, Cad.Add(tr, Square(5, 5, 1)).ObjectId };
			Assert.Equal(ErrorStatus.OK, GroupCreator.Join(ids, tr, out ObjectId groupId));
			Assert.Equal(groupId, GroupReader.GetGroups(ids[1], tr)[0]);
			Assert.Single(GroupReader.GetGroups(ids, tr));
			Assert.Equal(ids.ToArray(), ((Group)tr.GetObject(groupId, OpenMode.ForRead)).GetAllEntityIds());
			tr.Dispose();
			Assert.Contains("0 entities", ZwHost.Host.List());
		}

		[Fact]
		public void Layers_and_text_styles_are_created_once_and_a_style_is_dropped_without_commit()
		{
			Cad.NewDrawing();
			Assert.Equal("Roads", Layer.GetOrCreate("Roads").Name);
			Layer.GetOrCreate("roads");
			Assert.Null(Layer.GetOrCreate(""));
			Assert.Equal(new[] { "0", "Roads" }, Layers.AllNames);
			ObjectId style;
			using (var tr = Cad.Start())
			{
				style = TextStyles.GetOrCreate("Labels", tr);
				Assert.Equal(style, TextStyles.GetOrCreate("Labels", tr));
			}
			Assert.DoesNotContain("Labels", TextStyles.Names);
			using (var tr = Cad.Start()) { TextStyles.GetOrCreate("Labels", tr); tr.Commit(); }
			Assert.Contains("Labels", TextStyles.Names);
		}

		[Fact]
		public void ZWObjectId_resolves_hex_handles_and_compares_them_ignoring_case()
		{
			Cad.NewDrawing();
			using (var tr = Cad.Start())
			{
				var pt = Cad.Add(tr, new DBPoint());
				var handle = pt.Handle.ToString();
				var zid = new ZWObjectId(handle.ToLowerInvariant());
				Assert.Equal(pt.ObjectId, zid.Id);
				Assert.True(zid.Equals(handle.ToUpperInvariant()));
				Assert.True(zid.Equals(pt.ObjectId));
				Assert.True(new ZWObjectId("FFFFF").Id.IsNull);
			}
		}

		[Fact]
		public void UIMath_and_UI_String_follow_their_worked_values()
		{
			Assert.Equal("00FF", UIMath.DecToHex(255, 4));
			Assert.Equal("FFFFFFFF", UIMath.DecToHex(-1, 2));
			Assert.Equal(255, UIMath.HexToDec("ff"));
			Assert.Equal(Math.PI / 4, UIMath.Atan(1, 1), 12);
			Assert.Equal(-5 * Math.PI / 4, UIMath.Atan(1, -1), 12);
			Assert.Equal(Math.PI, UIMath.Atan(1, 0));
			Assert.Equal(0, UIMath.Atan(0, 0));
			Assert.Equal(Math.PI / 4, UIMath.ComputeAngle(Point3d.Origin, new Point3d(2, 2, 0), Vector3d.XAxis, Matrix3d.Identity), 12);
			Assert.Equal(new[] { "abc", "def" }, Library.UI_String.Split("abcdefg", 3));
			Assert.Equal("cba", Library.UI_String.Reverse("abc"));
			Assert.True(Library.UI_String.IsEmpty(""));
		}

		[Fact]
		public void Extents_union_entities_and_convert_to_boxes()
		{
			Cad.NewDrawing();
			var ids = new ObjectIdCollection();
			using (var tr = Cad.Start())
			{
				ids.Add(Cad.Add(tr, Square(0, 0, 2)).ObjectId);
				ids.Add(Cad.Add(tr, new Line(new Point3d(5, -1, 0), new Point3d(6, 1, 0))).ObjectId);
				tr.Commit();
			}
			var ext = ids.GeometricExtents();
			Assert.Equal(new Point3d(0, -1, 0), ext.MinPoint);
			Assert.Equal(6, ext.Width());
			Assert.Equal(3, ext.Height());
			var box = ext.ToBBox();
			Assert.Equal(new Point3d(6, 2, 0), box.ToExtents().MaxPoint);
			Zoom.Objects(ids);
			Assert.Equal(6, ActiveView.Extents.Width(), 9);
			Assert.Equal(new Point2d(0, -1), ActiveView.Extents.MinPoint);
		}

		[Fact]
		public void Table_is_filled_with_a_header_row_and_one_row_per_data_row()
		{
			Cad.NewDrawing();
			var data = new DataTable();
			data.Columns.Add("HANDLE"); data.Columns.Add("NAME"); data.Columns.Add("AREA");
			data.Rows.Add("1A", "north", "12"); data.Rows.Add("1B", "south", "7");
			var table = new Table();
			using (var tr = Cad.Start()) Assert.Equal(ErrorStatus.OK, table.Insert(data, tr, "filling"));
			Assert.Equal(4, table.NumRows);
			Assert.Equal(3, table.NumColumns);
			Assert.Equal("HANDLE", table.Cells[1, 0].TextString);
			Assert.Equal("AREA", table.Cells[1, 2].TextString);
			Assert.Equal("1B", table.Cells[3, 0].TextString);
			Assert.Equal("7", table.Cells[3, 2].TextString);
		}
	}
}
