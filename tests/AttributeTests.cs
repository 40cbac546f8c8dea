/*
 * Runs the GIS attribute commands end to end on one imported fixture. Each test starts a new
 * drawing, saves a three-feature shapefile (NAME Oak, Pine, Oak; AREA 5, 7, 9) and imports it. It
 * then queues OnDialog callbacks before Run, so the command's modal dialogs are filled in when
 * they first show. Results are checked through extended data, the active selection, drawn labels
 * and tables, or the palette. Every query count below is traced against those three rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWGIS;
using ZWLibrary;
using static ZWGis.Tests.Cad;

namespace ZWGis.Tests
{
	public class AttributeTests
	{
		/// <summary>
		/// One temp folder per test run, made unique by a GUID and created when the type loads.
		/// Import overwrites trees.shp in it, while exported files stay beside it.
		/// </summary>
		static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "attrtests" + Guid.NewGuid().ToString("N"))).FullName;

		/// <summary>A new drawing with "trees.shp" imported as ShpImport does: by default three 250 long
		/// lines 100 apart; NAME Oak, Pine, Oak and AREA 5, 7, 9.</summary>
		static ObjectId[] Import(params Geometry[] shapes)
		{
			// The new drawing must come first so the importer draws into an empty database; on its
			// first call it also loads the plug-ins.
			Cad.NewDrawing();
			// By default there are three lines for i = 0, 1, 2: (0,0)-(250,0), (0,100)-(250,100)
			// and (0,200)-(250,200).
			if (shapes.Length == 0) shapes = Enumerable.Range(0, 3).Select(i => new LineString(new[] { new Coordinate(0, 100 * i), new Coordinate(250, 100 * i) })).ToArray();
			// The first shape decides between a polygon and a line shapefile, so callers pass
			// shapes of one kind. The loop below reads shapes[0..2], so at least three shapes are
			// needed.
			FeatureSet fs = shapes[0] is Polygon ? new PolygonShapefile() : (FeatureSet)new LineShapefile();
			fs.DataTable.Columns.Add("NAME", typeof(string));
			fs.DataTable.Columns.Add("AREA", typeof(double));
			// Only row 1 gets Pine. AREA is 5 + 2i, giving 5, 7 and 9. Shapes after the third are
			// ignored.
			for (int i = 0; i < 3; i++) fs.AddFeature(shapes[i]).DataRow.ItemArray = new object[] { i == 1 ? "Pine" : "Oak", 5.0 + 2 * i };
			var path = Path.Combine(Dir, "trees.shp");
			// Overwrite is set because every Import writes to the same path.
			fs.SaveAs(path, true);
			var importer = new SHP_Importer(path) { Options = new SHP_Import_Default_options() };
			importer.Initialize();
			importer.Evaluate();
			// Drawn keeps feature order, so ids[k] is the entity for row k throughout the tests.
			return importer.Drawn.ToArray();
		}
		/// <summary>
		/// A 100 by 100 square with its lower-left corner at (x, 300000), closed by repeating the
		/// first coordinate. With x = 500000, 500100.1 and 500201.1, the gaps between squares are
		/// 0.1 and then 1.0.
		/// </summary>
		static Polygon Square(double x) => new Polygon(new LinearRing(new[] { new Coordinate(x, 3e5), new Coordinate(x + 100, 3e5), new Coordinate(x + 100, 3e5 + 100), new Coordinate(x, 3e5 + 100), new Coordinate(x, 3e5) }));

		/// <summary>
		/// Returns the xdata values for one application name, with the name itself as the first
		/// value, or null when the object carries none for that name.
		/// </summary>
		static object[] Values(ObjectId id, string app)
		{
			using (var tr = Cad.Start())
				return tr.GetObject(id, OpenMode.ForRead).GetXDataForApplication(app)?.AsArray().Select(v => v.Value).ToArray();
		}

		/// <summary>
		/// Each row is field, operator, value, a fourth cell left null, and an optional AND/OR
		/// joiner. A first query on the absent column x is submitted deliberately; its error is
		/// part of the returned output.
		/// </summary>
		static string Select(string table, params string[][] rows)
		{
			OnDialog<ZWGis_Select_dlg>(f =>
			{
				Get<ComboBox>(f, "tables_list").SelectedItem = table;
				var grid = Get<DataGridView>(f, "query_grid");
				grid.Rows.Add("AREA", ">", "x", null, "AND");
				Click(f, "select_btn");
				// A failed query must leave the dialog open, or the real rows below would never be
				// entered.
				Assert.True(f.Visible);
				grid.Rows.Clear();
				foreach (var r in rows) grid.Rows.Add(r[0], r[1], r[2], null, r.Length > 3 ? r[3] : null);
				Click(f, "select_btn");
			});
			return Run("GisSelect");
		}

		[Fact]
		public void GisSelect_selects_exactly_the_matching_entities_and_nothing_when_none_match()
		{
			var ids = Import();
			// NAME = Oak AND AREA > 6: row 0 (Oak, 5) fails on area and row 2 (Oak, 9) passes, so
			// only ids[2] is selected.
			var output = Select("trees", new[] { "NAME", "=", "Oak", "AND" }, new[] { "AREA", ">", "6" });
			Assert.Contains("Cannot find column [x]", output);
			Assert.Equal(new[] { ids[2] }, SSGet.GetActive().ToArray());
			// Pine OR AREA < 6 matches row 1 by name and row 0 by area 5, so ids[0] and ids[1] are
			// selected.
			Select("trees", new[] { "NAME", "=", "Pine", "OR" }, new[] { "AREA", "<", "6" });
			Assert.Equal(new[] { ids[0], ids[1] }, SSGet.GetActive().ToArray());
			output = Select("trees", new[] { "NAME", "LIKE", "Birch" });
			Assert.Contains("No entities found.", output);
			// A query that matches nothing also clears the previous selection.
			Assert.Empty(SSGet.GetActive());
		}

		[Fact]
		public void ShpExport_advanced_selection_exports_what_the_query_matches()
		{
			Import();
			var output = Path.Combine(Dir, "oaks.shp");
			OnDialog<ZWGis_Export_dlg>(f =>
			{
				// This callback is queued inside the export callback, so it waits for the
				// selection dialog that selectAdvanced_btn opens.
				OnDialog<ZWGis_Select_dlg>(q =>
				{
					Get<ComboBox>(q, "tables_list").SelectedItem = "trees";
					Get<DataGridView>(q, "query_grid").Rows.Add("NAME", "=", "Oak", null, null);
					Click(q, "select_btn");
				});
				Click(f, "selectAdvanced_btn");
				Click(f, "next_button");
				Get<TextBox>(f, "path_box").Text = output;
				Click(f, "finish_button");
			});
			Run("ShpExport");
			// Rows 0 and 2 are the Oaks, so the exported file has exactly two rows.
			Assert.Equal(new[] { "Oak", "Oak" }, Shapefile.OpenFile(output).DataTable.Rows.Cast<System.Data.DataRow>().Select(r => r["NAME"].ToString()));
		}

		[Fact]
		public void GisTables_changes_are_kept_and_a_renamed_table_takes_its_entities_data_along()
		{
			var ids = Import();
			OnDialog<ZwShp_TableCreator_dlg>(f =>
			{
				var grid = Get<DataGridView>(f, "fields_grid");
				// Renaming row 0 to AREA clashes with the existing AREA field and produces the
				// message asserted below; TITLE is then accepted.
				grid.Rows[0].Cells[0].Value = "AREA";
				grid.Rows[0].Cells[0].Value = "TITLE";
				// Setting row 1 (AREA) to Integer with size 3 is stored as the type code "in:3".
				grid.Rows[1].Cells[1].Value = "Integer";
				grid.Rows[1].Cells[2].Value = "3";
				Click(f, "add_field");
				Get<TextBox>(f, "table_name").Text = "forest";
				// ValidateChildren commits the typed table name before the list selection changes.
				f.ValidateChildren();
				Get<ComboBox>(f, "tables_list").SelectedIndex = 1;
				f.ValidateChildren();
				// Cancel closes the dialog, yet the asserts show the edits were already stored.
				Click(f, "_cancel");
			});
			var output = Run("GisTables");
			Assert.Contains("The table already has a field of that name.", output);
			Assert.Equal(new[] { "forest", "NewTable" }, new ShpTables().Names);
			using (var tr = Cad.Start())
			{
				// Table definitions live as model-space xdata under "ZWGIS#" plus the table name,
				// as alternating field name and type code.
				Assert.Equal(new object[] { "ZWGIS#forest", "TITLE", "string", "AREA", "in:3", "NewField", "string" }, Values(Blocks.ModelSpace(tr), "ZWGIS#forest"));
				Assert.Equal(new object[] { "ZWGIS#NewTable", "NewField", "string" }, Values(Blocks.ModelSpace(tr), "ZWGIS#NewTable"));
			}
			// The entity now points at #forest, and its data under the old table name is gone.
			Assert.Equal(new object[] { "ZWGIS", "#forest" }, Values(ids[1], "ZWGIS"));
			Assert.Null(Values(ids[1], "trees"));
			// The Pine row is found through the new name, so the rows moved along with the rename.
			Assert.DoesNotContain("Exception", Select("forest", new[] { "NAME", "=", "Pine" }));
			Assert.Equal(new[] { ids[1] }, SSGet.GetActive().ToArray());
		}

		[Fact]
		public void Erasing_a_table_in_GisTables_detaches_its_entities_data()
		{
			var ids = Import();
			SSGet.SetSelected(new ObjectIdCollection(ids));
			OnDialog<ZwShp_TableCreator_dlg>(f =>
			{
				// Queued inside the GisTables callback so it answers the confirmation box that
				// erase_table raises.
				OnDialog<Form>(box => box.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick());
				Click(f, "erase_table");
				Assert.Equal(0, Get<DataGridView>(f, "fields_grid").RowCount);
				Click(f, "_cancel");
			});
			Run("GisTables");
			Assert.Empty(new ShpTables().Names);
			// Erasing removes both the table link and the row data from every entity.
			Assert.All(ids, id => Assert.Null(Values(id, "ZWGIS")));
			Assert.All(ids, id => Assert.Null(Values(id, "trees")));
		}

		[Fact]
		public void GisLabel_groups_labels_repeated_along_lines_at_the_chosen_spacing()
		{
			var ids = Import();
			OnDialog<Shp_Label_options_dlg>(f =>
			{
				// Drawing with no attribute chosen keeps the dialog open and marks the attribute
				// label red.
				Click(f, "draw_btn");
				Assert.True(f.Visible);
				Assert.Equal(System.Drawing.Color.IndianRed, Get<Label>(f, "_attribute_label").BackColor);
				Get<ComboBox>(f, "attributes_list").SelectedItem = "NAME";
				Get<NumericUpDown>(f, "distance_box").Value = 120;
				Click(f, "draw_btn");
			});
			// The two handles answer the entity prompt, so only the Oak line ids[0] and the Pine
			// line ids[1] get labels.
			Run("GisLabel", ids[0].Handle + " " + ids[1].Handle);
			using (var tr = Cad.Start())
			{
				var labels = Cad.Space(tr).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<MText>().ToArray();
				Assert.Equal(new[] { "Oak", "Oak", "Oak", "Pine", "Pine", "Pine" }, labels.Select(t => t.Contents));
				Assert.Equal(new[] { 0.0, 120, 240, 0, 120, 240 }, labels.Select(t => Math.Round(t.Location.X, 6)));
				var group = GroupReader.GetGroups(ids[1], tr)[0];
				// The group holds the Pine line first, followed by its three labels.
				Assert.Equal(new[] { ids[1] }.Concat(labels.Skip(3).Select(t => t.ObjectId)), ((Group)tr.GetObject(group, OpenMode.ForRead)).GetAllEntityIds());
			}
		}

		[Fact]
		public void GisReport_adds_a_table_of_the_rows_where_it_is_placed_at_the_chosen_scale()
		{
			var ids = Import();
			OnDialog<ZwShp_Table_Selector_dlg>(f =>
			{
				Get<ComboBox>(f, "tables_list").SelectedItem = "trees";
				Click(f, "OK_button");
			});
			// The answers are read in order by the command's prompts. The asserts below check the
			// insertion point 50,60 and the column width 2.
			Run("GisReport", "Scale", "", "Scale", "2", "50,60");
			using (var tr = Cad.Start())
			{
				var table = Cad.Space(tr).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Table>().Single();
				Assert.Equal(new Point3d(50, 60, 0), table.Position);
				// Column 0 holds the table name, the HANDLE header and then each entity's handle
				// in import order. The areas print without decimals, so 5.0 becomes "5".
				Assert.Equal(new[] { "trees", "HANDLE", ids[0].Handle.ToString(), ids[1].Handle.ToString(), ids[2].Handle.ToString() }, Enumerable.Range(0, 5).Select(r => table.Cells[r, 0].TextString));
				Assert.Equal(new[] { "NAME", "Oak", "Pine", "Oak" }, Enumerable.Range(1, 4).Select(r => table.Cells[r, 1].TextString));
				Assert.Equal(new[] { "AREA", "5", "7", "9" }, Enumerable.Range(1, 4).Select(r => table.Cells[r, 2].TextString));
				Assert.Equal(2, table.Columns[1].Width, 9);
			}
		}

		[Fact]
		public void Palette_shows_the_selection_with_its_count_and_varies_and_writes_an_edit_to_each_entity()
		{
			var ids = Import();
			var grid = Get<PropertyGrid>(Gis_Module._panel, "gisEntity_properties");
			// Walks up to the root grid item so every category is listed, whichever item is
			// selected.
			GridItem[] Categories()
			{
				var root = grid.SelectedGridItem;
				while (root.Parent != null) root = root.Parent;
				return root.GridItems.Cast<GridItem>().ToArray();
			}
			string[] Shown() => Categories().SelectMany(c => c.GridItems.Cast<GridItem>()).Select(g => g.Label + "=" + g.Value).ToArray();
			SSGet.SetSelected(new ObjectIdCollection { ids[0], ids[1] });
			// The select dialog is cancelled, but the two preselected entities still reach the
			// palette.
			OnDialog<ZWGis_Select_dlg>(f => Click(f, "cancel_btn"));
			Run("GisSelect");
			Assert.Equal(new[] { "General", "Table:trees" }, Categories().Select(c => c.Label));
			// The two entities differ in both fields, so each value shows as *varies*.
			Assert.Equal(new[] { "Count=2", "AREA=*varies*", "NAME=*varies*" }, Shown());
			var name = Categories()[1].GridItems.Cast<GridItem>().Single(g => g.Label == "NAME");
			var args = new object[] { "Elm", null };
			// SetValue is called by reflection. Its second argument returns an error message,
			// which is shown if the call fails.
			Assert.True((bool)name.GetType().GetMethod("SetValue").Invoke(name, args), (string)args[1]);
			// The NAME value sits at index 2 of the row data. Only the two selected entities
			// change, so ids[2] keeps Oak.
			Assert.Equal("Elm", Values(ids[0], "trees")[2]);
			Assert.Equal("Elm", Values(ids[1], "trees")[2]);
			Assert.Equal("Oak", Values(ids[2], "trees")[2]);
			Gis_Module._panel.Close();
			SSGet.SetSelected(new ObjectIdCollection { ids[2] });
			// While the palette is closed, a new selection does not refresh it.
			Assert.Equal("Count=2", Shown()[0]);
			Run("GisPanel");
			Assert.True(Gis_Module._panel.Visible);
			SSGet.SetSelected(new ObjectIdCollection { ids[2] });
			// After GisPanel reopens the palette, a single selection shows plain values: row 2's
			// area 9 and name Oak.
			Assert.Equal(new[] { "Count=1", "AREA=9", "NAME=Oak" }, Shown());
		}

		[Fact]
		public void Palette_GML_tab_shows_the_stored_features_of_the_selection_as_a_tree()
		{
			Cad.NewDrawing();
			var gml = Path.Combine(Dir, "poles.gml");
			File.WriteAllText(gml, "<gml:FeatureCollection xmlns:gml='http://www.opengis.net/gml/3.2' xmlns:t='urn:t'><gml:featureMember><t:Pole gml:id='P.1'>"
				+ "<t:nr>1</t:nr><t:g><gml:Point><gml:pos>20 10</gml:pos></gml:Point></t:g></t:Pole></gml:featureMember></gml:FeatureCollection>");
			Run("GmlImport", gml);
			SSGet.SetSelected(SSGet.All());
			// Recursive search, since the tree view sits nested inside the palette's controls.
			IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
			var tree = All(Gis_Module._panel).OfType<TreeView>().Single();
			// The single root holds the stored features; its first child is the pole, whose
			// children are its properties.
			var pole = tree.Nodes.Cast<TreeNode>().Single().Nodes[0];
			Assert.Equal("t:Pole", pole.Text);
			Assert.Equal("t:nr: 1", pole.Nodes[0].Text);
			SSGet.ClearSelection();
			Assert.Empty(tree.Nodes);
		}

		[Fact]
		public void Public_calls_store_the_crs_reproject_select_by_area_and_query_and_detach_data()
		{
			// Polygons make Import build a polygon shapefile; the AREA values are still 5, 7 and
			// 9.
			var ids = Import(Square(500000), Square(500100.1), Square(500201.1));
			ActiveCRS.CRS = ProjectionInfo.FromEpsgCode(2180);
			Assert.Equal(2180, ActiveCRS.CRS.AuthorityCode);
			var plain = new Polyline();
			plain.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
			plain.AddVertexAt(1, new Point2d(1, 0), 0, 0, 0);
			ObjectId[] others;
			using (var tr = Cad.Start())
			{
				// Neither a text nor a polyline without data is a row of the query's table.
				others = new[] { Cad.Add(tr, new DBText()).ObjectId, Cad.Add(tr, plain).ObjectId };
				tr.Commit();
			}
			// AREA > 6 matches rows 1 and 2. The text and the plain polyline carry no row, so they
			// are left out.
			Assert.Equal(new[] { ids[1], ids[2] }, new ZwShp_Selector(new ObjectIdCollection(ids.Concat(others).ToArray())).Select("[AREA] > 6").ToArray());
			var area = new Shp_SelectorByArea(ids[0]);
			area.Evaluate();
			// ids[0] and ids[1] are selected: their squares are 0.1 apart, while ids[2] lies 1.0
			// further on. The same set becomes the active selection.
			Assert.Equal(new[] { ids[0], ids[1] }, area.ToSelect.ToArray());
			Assert.Equal(area.ToSelect.ToArray(), SSGet.GetActive().ToArray());
			// After converting from 2180 to 4326, the square's lower-left corner lands with X in
			// 18.9–19.1 and Y in 49–52.
			new TestCRCConverter(new ObjectIdCollection(ids), 2180, 4326).Convert();
			using (var tr = Cad.Start())
			{
				var start = ((Entity)tr.GetObject(ids[1], OpenMode.ForRead)).GeometricExtents.MinPoint;
				Assert.InRange(start.X, 18.9, 19.1);
				Assert.InRange(start.Y, 49, 52);
			}
			new TestCRCConverter(new ObjectIdCollection(ids), 4326, 2180).Convert();
			using (var tr = Cad.Start())
			{
				// Converting back restores the original corner to within 1e-3.
				Assert.True(((Entity)tr.GetObject(ids[1], OpenMode.ForRead)).GeometricExtents.MinPoint.DistanceTo(new Point3d(500100.1, 300000, 0)) < 1e-3);
				Assert.Equal(ZwSoft.ZwCAD.Runtime.ErrorStatus.OK, new ShpDataDetacher().Run(ids[0], tr));
				tr.Commit();
			}
			Assert.Null(Values(ids[0], "ZWGIS"));
			Assert.Null(Values(ids[0], "trees"));
			// Detaching ids[0] strips both its data entries and leaves the other entities
			// untouched.
			Assert.NotNull(Values(ids[1], "trees"));
		}
	}
}
