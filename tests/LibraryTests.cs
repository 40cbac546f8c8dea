/*
 * Checks ZWLibrary helpers directly against known values: the ztt suite tally, XRecord's chunked
 * text storage, handle lookup through ZWObjectId, and the UIMath and UI_String functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGis.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void Ztt_runs_the_three_library_tests_and_leaves_no_entities()
		{
			Cad.NewDrawing();
			var output = Cad.Run("ztt");
			Assert.Contains("T_ActiveView: OK", output);
			Assert.Contains("T_GroupCreator: OK", output);
			Assert.Contains("T_XRecord: OK", output);
			Assert.Contains("3 passed, 0 failed", output);
			Cad.AssertEntities(0);
		}

		[Fact]
		public void XRecord_splits_long_text_and_reads_back_appended_slices_in_order()
		{
			// 100000 characters split at 45000 give 45000, 45000 and the 10000 remainder. Empty
			// text gives no slices.
			Assert.Equal(new[] { 45000, 45000, 10000 }, XRecord.Split(new string('x', 100000), 45000).Select(s => s.Length));
			Assert.Empty(XRecord.Split("", 10));
			Cad.NewDrawing();
			using (var tr = Cad.Start())
			{
				var pl = Cad.Add(tr, new DBPoint());
				Assert.False(XRecord.Has(pl, "k", tr));
				var text = new string('a', 45000) + "bc";
				XRecord.Append(pl, "k", text, tr);
				// Each append keeps its own slices: 45002 characters become 45000 + 2, and "d"
				// adds a third slice, so slices are not merged.
				XRecord.Append(pl, "k", "d", tr);
				XRecord.Read(pl, "k", tr, out List<string> read);
				Assert.Equal(new[] { 45000, 2, 1 }, read.Select(s => s.Length));
				Assert.Equal(text + "d", string.Concat(read));
				// An unknown key gives an empty list rather than null.
				XRecord.Read(pl, "other", tr, out read);
				Assert.Empty(read);
			}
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
				// A handle with no object in this new drawing yields a null id instead of
				// throwing.
				Assert.True(new ZWObjectId("FFFFF").Id.IsNull);
			}
		}

		[Fact]
		public void UIMath_and_UI_String_follow_their_worked_values()
		{
			Assert.Equal("00FF", UIMath.DecToHex(255, 4));
			// The width is a minimum: -1 still gives all eight hex digits with width 2.
			Assert.Equal("FFFFFFFF", UIMath.DecToHex(-1, 2));
			Assert.Equal(255, UIMath.HexToDec("ff"));
			Assert.Equal(Math.PI / 4, UIMath.Atan(1, 1), 12);
			// Argument order matters: (1, -1) gives -5π/4, not 3π/4.
			Assert.Equal(-5 * Math.PI / 4, UIMath.Atan(1, -1), 12);
			Assert.Equal(Math.PI / 2, UIMath.Atan(1, 0));
			Assert.Equal(0, UIMath.Atan(0, 0));
			Assert.Equal(Math.PI / 4, UIMath.ComputeAngle(Point3d.Origin, new Point3d(2, 2, 0), Vector3d.XAxis, Matrix3d.Identity), 12);
			// Splitting "abcdefg" every 3 characters drops the short tail "g".
			Assert.Equal(new[] { "abc", "def" }, Library.UI_String.Split("abcdefg", 3));
			Assert.Equal("cba", Library.UI_String.Reverse("abc"));
			Assert.True(Library.UI_String.IsEmpty(""));
		}
	}
}
