/*
 * Runs the shapefile import and export commands end to end, each test in a fresh drawing. Write
 * builds small shapefiles with three attribute columns in a shared temp folder. Import runs the
 * importer from code with default options, while OnDialog handlers fill the WinForms dialogs that
 * Cad.Run opens. Results are read back through a transaction: Entities walks model space and Data
 * reads the xdata the importer attaches. A dialog handler must be queued before the command or
 * button that shows that dialog, including nested dialogs opened from inside another handler.
 */
using System;
using System.Data;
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
using GPoint = NetTopologySuite.Geometries.Point;
using Polyline = ZwSoft.ZwCAD.DatabaseServices.Polyline;
using static ZWGis.Tests.Cad;

namespace ZWGis.Tests
{
	public class ShpTests
	{
		/// <summary>
		/// Created once, when the class is first used. The folder name is fixed, so files persist
		/// between runs, and Write therefore saves with overwrite on.
		/// </summary>
		static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ShpTests")).FullName;

		/// <summary>
		/// Pairs a flat x,y list two values at a time: C(0, 0, 10, 0) gives (0,0) and (10,0). A
		/// trailing odd value is dropped by the integer division.
		/// </summary>
		static Coordinate[] C(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Coordinate(xy[2 * i], xy[2 * i + 1])).ToArray();
		/// <summary>
		/// A 100 by 100 square with its lower-left corner at x,y. The first point is repeated at
		/// the end because a LinearRing must be closed.
		/// </summary>
		static Polygon Square(double x, double y) => new Polygon(new LinearRing(C(x, y, x + 100, y, x + 100, y + 100, x, y + 100, x, y)));

		/// <summary>A shapefile in Poland CS92 with a text, an integer and a real field.</summary>
		static string Write(FeatureSet fs, string name, params Geometry[] shapes)
		{
			fs.DataTable.Columns.Add("NAME", typeof(string));
			fs.DataTable.Columns.Add("ZONE", typeof(int));
			fs.DataTable.Columns.Add("SIZE", typeof(double));
			// Each shape gets the row "n"+i, i+1, 2.5*i. So the second shape carries "n1", 2, 2.5,
			// the values the tests later expect in xdata and labels.
			for (int i = 0; i < shapes.Length; i++) fs.AddFeature(shapes[i]).DataRow.ItemArray = new object[] { "n" + i, i + 1, 2.5 * i };
			// Set before SaveAs so the saved shapefile carries this projection, which the export
			// test reads back as authority code 2180.
			fs.Projection = ProjectionInfo.FromEpsgCode(2180);
			var path = Path.Combine(Dir, name + ".shp");
			fs.SaveAs(path, true);
			return path;
		}

		static void Pick(Control f, string list, string startsWith)
		{
			var l = Get<ComboBox>(f, list);
			// First throws when no item starts with the prefix, so a missing CRS or field fails
			// the test here instead of leaving the combo unchanged.
			l.SelectedItem = l.Items.Cast<string>().First(i => i.StartsWith(startsWith));
		}

		/// <summary>
		/// Model-space entities in drawing order, opened read-only. Tests index into this array, so
		/// they rely on the importer adding entities in feature order.
		/// </summary>
		static Entity[] Entities(Transaction tr) => Cad.Space(tr).Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToArray();
		/// <summary>
		/// The second value of the entity's ZWGIS xdata, less any leading '#', names the
		/// application whose xdata holds the attributes. The first value of that list is skipped,
		/// leaving alternating "[FIELD]" names and values.
		/// </summary>
		static object[] Data(Entity e) => e.GetXDataForApplication(e.GetXDataForApplication("ZWGIS").AsArray()[1].Value.ToString().TrimStart('#')).AsArray().Skip(1).Select(v => v.Value).ToArray();

		[Fact]
		public void ShpImport_draws_polygons_reprojected_on_a_layer_per_value_filled_and_labelled()
		{
			Cad.NewDrawing();
			var file = Write(new PolygonShapefile(), "parcels", Square(500000, 300000), Square(500200, 300000));
			// Queued before Cad.Run shows the import dialog. The hatch and labeling handlers
			// inside are likewise queued before the buttons that open them.
			OnDialog<ZWGis_Import_dlg>(f =>
			{
				Get<TextBox>(f, "file_path").Text = file;
				Pick(f, "targetCRC_list", "EPSG:4326");
				Get<CheckBox>(f, "useFieldValuesForLayer_check").Checked = true;
				Pick(f, "field_list", "NAME");
				Get<CheckBox>(f, "aplyRandomColors_check").Checked = true;
				Get<CheckBox>(f, "label_check").Checked = true;
				Pick(f, "label_field_list", "ZONE");
				Get<CheckBox>(f, "fillByHatch_check").Checked = true;
				OnDialog<GIS.Hatch_Advanced_dlg>(h =>
				{
					Get<NumericUpDown>(h, "transparency_box").Value = 40;
					Click(h, "OK_button");
				});
				Click(f, "hatch_advanced_button");
				OnDialog<GIS.SHP_Import_Labeling_dlg>(l =>
				{
					Get<NumericUpDown>(l, "height_box").Value = 2;
					Click(l, "OK_btn");
				});
				Click(f, "label_options");
				Click(f, "OK_button");
			});
			Cad.Run("ShpImport");
			using (var tr = Cad.Start())
			{
				var all = Entities(tr);
				var plines = all.OfType<Polyline>().ToArray();
				Assert.Equal(2, plines.Length);
				Assert.All(plines, p => Assert.True(p.Closed));
				// The expected corner is the first vertex of the first square, reprojected with
				// the same converter and compared to nine decimal places.
				var corner = GIS.CRC.PointConverter.Convert(new GPoint(500000, 300000), ProjectionInfo.FromEpsgCode(2180), ProjectionInfo.FromEpsgCode(4326));
				Assert.Equal(corner.X, plines[0].GetPoint3dAt(0).X, 9);
				Assert.Equal(corner.Y, plines[0].GetPoint3dAt(0).Y, 9);
				Assert.Equal(new object[] { "[NAME]", "n1", "[ZONE]", 2, "[SIZE]", 2.5 }, Data(plines[1]));
				Assert.Equal(new[] { "n0", "n1" }, plines.Select(p => p.Layer));
				// Only the default layer plus one layer per NAME value exist, so the import
				// creates no other layers.
				Assert.Equal(new[] { "0", "n0", "n1" }, Layers.AllNames);
				var lt = (LayerTable)tr.GetObject(HostApplicationServices.WorkingDatabase.LayerTableId, OpenMode.ForRead);
				Assert.All(new[] { "n0", "n1" }, n => Assert.InRange(((LayerTableRecord)tr.GetObject(lt[n], OpenMode.ForRead)).Color.ColorIndex, 10, 249));
				var hatches = all.OfType<Hatch>().ToArray();
				Assert.Equal(new[] { "n0", "n1" }, hatches.Select(h => h.Layer));
				// 153 is 60 percent of 255, so the 40 percent transparency set in the hatch dialog
				// reaches each hatch as alpha 153.
				Assert.All(hatches, h => Assert.Equal(153, h.Transparency.Alpha));
				var labels = all.OfType<MText>().ToArray();
				Assert.Equal(new[] { "1", "2" }, labels.Select(t => t.Contents));
				Assert.Equal(new[] { "n0", "n1" }, labels.Select(t => t.Layer));
				Assert.All(labels, t => Assert.Equal(2, t.TextHeight));
				// The first polyline and the first label must share their first group, which ties
				// each label to its shape.
				Assert.Equal(GroupReader.GetGroups(plines[0].ObjectId, tr)[0], GroupReader.GetGroups(labels[0].ObjectId, tr)[0]);
				// ShpTables rebuilds the imported table's columns by table name, in the
				// shapefile's column order.
				Assert.Equal(new[] { "NAME", "ZONE", "SIZE" }, new ShpTables().Get("parcels").Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			}
		}

		[Fact]
		public void Import_dialog_refuses_an_empty_file_and_a_missing_file_draws_nothing()
		{
			Cad.NewDrawing();
			OnDialog<ZWGis_Import_dlg>(f =>
			{
				// With no path, OK leaves the dialog open, so the same handler can then enter a
				// missing path and press OK again.
				Click(f, "OK_button");
				Assert.True(f.Visible);
				Get<TextBox>(f, "file_path").Text = Path.Combine(Dir, "none.shp");
				Click(f, "OK_button");
			});
			// Both refusals are written to the command output captured here.
			var output = Cad.Run("ShpImport");
			Assert.Contains("Choose the shapefile to import.", output);
			Assert.Contains("Shapefile not found: " + Path.Combine(Dir, "none.shp"), output);
			Cad.AssertEntities(0);
		}
		/// <summary>
		/// Imports without the dialog. Initialize must run before Evaluate, and Drawn returns the
		/// ids Evaluate drew, which the tests index by feature.
		/// </summary>
		static ObjectIdCollection Import(string file)
		{
			var importer = new SHP_Importer(file) { Options = new SHP_Import_Default_options() };
			importer.Initialize();
			importer.Evaluate();
			return importer.Drawn;
		}

		[Fact]
		public void ShpExport_writes_the_selection_with_dbf_and_prj_that_imports_back_the_same()
		{
			Cad.NewDrawing();
			// With nothing selected, Next only updates the status label, and Cancel closes the
			// dialog.
			OnDialog<ZWGis_Export_dlg>(f =>
			{
				Click(f, "next_button");
				Assert.Equal("Nothing is selected.", Get<Label>(f, "selection_status").Text);
				Click(f, "cancel_button");
			});
			Cad.Run("ShpExport");
			// One LineString and a two-part MultiLineString import as three polylines, which the
			// later count of three checks.
			var roads = Write(new LineShapefile(), "roads", new LineString(C(500000, 300000, 500100, 300050)),
				new MultiLineString(new[] { new LineString(C(0, 0, 10, 0)), new LineString(C(5, 5, 5, 15, 20, 15)) }));
			Import(roads);
			var output = Path.Combine(Dir, "out.shp");
			OnDialog<ZWGis_Export_dlg>(f =>
			{
				Click(f, "selectEntites_btn");
				Click(f, "next_button");
				Get<TextBox>(f, "path_box").Text = output;
				Pick(f, "currentCRS_list", "EPSG:2180");
				Click(f, "finish_button");
			});
			// The extra argument "ALL" answers the selection prompt raised by selectEntites_btn,
			// so every imported polyline is exported.
			Assert.Contains("Select entities to export:", Cad.Run("ShpExport", "ALL"));
			Assert.True(File.Exists(Path.ChangeExtension(output, ".dbf")));
			Assert.Equal(2180, Shapefile.OpenFile(output).Projection.AuthorityCode);
			// Describes each polyline by its vertices, closed flag and attribute values. A round
			// trip that changes order, closure or data makes the arrays differ.
			string[] Drawing()
			{
				using (var tr = Cad.Start())
					return Entities(tr).Cast<Polyline>().Select(p => string.Join(" ", Enumerable.Range(0, p.NumberOfVertices).Select(i => p.GetPoint2dAt(i)))
						+ (p.Closed ? " closed " : " open ") + string.Join(",", Data(p).Select(v => v.ToString()))).ToArray();
			}
			var before = Drawing();
			// A fresh drawing means the comparison sees only what the exported file imports back.
			Cad.NewDrawing();
			Import(output);
			Assert.Equal(3, before.Length);
			Assert.Equal(before, Drawing());
		}

		[Fact]
		public void Import_maps_shape_types_stores_attributes_as_xdata_and_the_table_schema_on_model_space()
		{
			Cad.NewDrawing();
			Import(Write(new PointShapefile(), "wells", new GPoint(500000, 300000), new GPoint(500010, 300020)));
			Import(Write(new LineShapefile(), "ditches", new MultiLineString(new[] { new LineString(C(0, 0, 10, 0)), new LineString(C(0, 5, 10, 5)) })));
			using (var tr = Cad.Start())
			{
				var all = Entities(tr);
				// Points become DBPoint entities, and each part of a MultiLineString becomes its
				// own open polyline.
				Assert.Equal(new[] { "DBPoint", "DBPoint", "Polyline", "Polyline" }, all.Select(e => e.GetType().Name));
				Assert.Equal(new Point3d(500010, 300020, 0), ((DBPoint)all[1]).Position);
				Assert.False(((Polyline)all[3]).Closed);
				// Both ditch parts come from feature 0, so the second part still carries row
				// zero's values.
				Assert.Equal(new object[] { "[NAME]", "n0", "[ZONE]", 1, "[SIZE]", 0.0 }, Data(all[3]));
				Assert.Equal("ditches", ShpEntityFactory.Create(all[2].ObjectId, tr).Tablename);
				var ms = tr.GetObject(Blocks.ModelSpace(tr), OpenMode.ForRead);
				// The table schema lives on model space as xdata under ZWGIS#<table>: the
				// application name, then pairs of field name and type name.
				Assert.Equal(new object[] { "ZWGIS#wells", "NAME", "string", "ZONE", "in", "SIZE", "double" }, ms.GetXDataForApplication("ZWGIS#wells").AsArray().Select(v => v.Value));
				Assert.Equal(new[] { typeof(string), typeof(int), typeof(double) }, new ShpTables().Get("wells").Columns.Cast<DataColumn>().Select(c => c.DataType));
				// Circles map to polygons, lines and arcs to polylines, and text has no shapefile
				// counterpart, so it gives null.
				var shapes = new Entity[] { new Circle(Point3d.Origin, Vector3d.ZAxis, 1), new Line(Point3d.Origin, new Point3d(1, 0, 0)), new Arc(Point3d.Origin, 1, 0, 1), new DBText() }
					.Select(e => ShpEntityFactory.Create(Cad.Add(tr, e).ObjectId, tr)?.GetType().Name);
				Assert.Equal(new[] { "ShpPolygon", "ShpPolyLine", "ShpPolyLine", null }, shapes);
			}
		}

		[Fact]
		public void Layer_by_field_value_keeps_the_colour_of_an_existing_layer_and_puts_empty_values_on_layer_0()
		{
			Cad.NewDrawing();
			// Layer n0 exists with colour index 3 before the decorator runs, to show that an
			// existing layer keeps its colour.
			Layer.GetOrCreate("n0").Color = ZwSoft.ZwCAD.Colors.Color.FromColorIndex(ZwSoft.ZwCAD.Colors.ColorMethod.ByAci, 3);
			var ids = Import(Write(new PointShapefile(), "trees", new GPoint(1, 1), new GPoint(2, 2)));
			using (var tr = Cad.Start())
			{
				var pt = Cad.Add(tr, new DBPoint());
				var table = new ShpTables().Get("trees");
				// A third point with a DBNull NAME, added to ids so the decorator meets an empty
				// value.
				new ShpDataAppender(pt.ObjectId, tr).AppendData("trees", table.Columns, new object[] { DBNull.Value, 3, 0.0 });
				ids.Add(pt.ObjectId);
				tr.Commit();
			}
			// Only the layer-by-field decorator runs, over the two imported trees plus the
			// hand-made point, in that order.
			var decorators = new ZWGisDecorators(ids) { new SHP_Importer_ByFieldLayerDecorator("NAME", true) };
			decorators.Evaluate();
			// The point with the empty NAME goes to layer 0, while the trees go to layers named
			// after their values.
			using (var tr = Cad.Start())
				Assert.Equal(new[] { "n0", "n1", "0" }, Entities(tr).Select(e => e.Layer));
			Assert.Equal(3, Layer.GetOrCreate("n0").Color.ColorIndex);
			Assert.InRange(Layer.GetOrCreate("n1").Color.ColorIndex, 10, 249);
		}

		[Fact]
		public void Export_of_mixed_selections_keeps_polylines_over_points_and_closed_ones_make_polygons()
		{
			Cad.NewDrawing();
			// ids holds, in order, a point, a closed square polyline and an open path, so
			// Export(0, 1) means point plus polygon.
			var ids = Import(Write(new PointShapefile(), "mixed", new GPoint(0, 0)));
			ids.Add(Import(Write(new PolygonShapefile(), "areas", Square(0, 0)))[0]);
			ids.Add(Import(Write(new LineShapefile(), "paths", new LineString(C(0, 0, 5, 5))))[0]);
			string Export(params int[] which)
			{
				// Each combination writes its own file: which = {0, 2} gives mixed02.shp.
				var opts = new GIS.Gis_Export_options { Path = Path.Combine(Dir, "mixed" + string.Concat(which) + ".shp") };
				using (var tr = Cad.Start())
					Assert.Equal(ZwSoft.ZwCAD.Runtime.ErrorStatus.OK, new ZWSHP_Exporter(new ObjectIdCollection(which.Select(i => ids[i]).ToArray()), opts, tr).Run());
				var sf = Shapefile.OpenFile(opts.Path);
				// Reports the type of shapefile written and how many shapes it holds.
				return sf.GetType().Name + " " + sf.ShapeIndices.Count;
			}
			Assert.Equal("PointShapefile 1", Export(0));
			// A point next to a polyline is dropped, so the polyline decides both the file type
			// and the count.
			Assert.Equal("PolygonShapefile 1", Export(0, 1));
			Assert.Equal("LineShapefile 1", Export(0, 2));
			// A closed polyline together with an open one gives a line file holding both.
			Assert.Equal("LineShapefile 2", Export(1, 2));
			// The folder "missing" is never created, so writing fails and Run returns
			// IncompleteObject.
			var unwritable = new GIS.Gis_Export_options { Path = Path.Combine(Dir, "missing", "mixed.shp") };
			using (var tr = Cad.Start())
				Assert.Equal(ZwSoft.ZwCAD.Runtime.ErrorStatus.IncompleteObject, new ZWSHP_Exporter(new ObjectIdCollection { ids[0] }, unwritable, tr).Run());
		}

		[Fact]
		public void TestCRCConverter_reprojects_every_supported_entity_type()
		{
			Cad.NewDrawing();
			var at = new Point3d(19, 52, 0);
			var pl3 = new Polyline3d();
			var pl = new Polyline();
			pl.AddVertexAt(0, new Point2d(19, 52), 0, 0, 0);
			var spline = new Spline(new Point3dCollection { at }, 3, 0);
			// One entity of each type the converter handles, all placed at the same point, so a
			// single reprojected point checks them all.
			var ents = new Entity[] { new DBPoint(at), new Line(at, at), pl, pl3, new Circle(at, Vector3d.ZAxis, 1), new DBText { Position = at }, new MText { Location = at }, new BlockReference(at, ObjectId.Null), spline };
			var ids = new ObjectIdCollection();
			using (var tr = Cad.Start())
			{
				foreach (var e in ents) ids.Add(Cad.Add(tr, e).ObjectId);
				// The 3D vertex is appended only after the polyline is in the database, which
				// Polyline3d requires.
				pl3.AppendVertex(new PolylineVertex3d(at));
				tr.Commit();
			}
			// Converts every id from EPSG 4326 to 2180. The expected point below comes from the
			// same PointConverter.
			new TestCRCConverter(ids, 4326, 2180).Convert();
			var p = GIS.CRC.PointConverter.Convert(new GPoint(19, 52, 0), ProjectionInfo.FromEpsgCode(4326), ProjectionInfo.FromEpsgCode(2180));
			var moved = new[] { ((DBPoint)ents[0]).Position, ((Line)ents[1]).EndPoint, pl.GetPoint3dAt(0), pl3.StartPoint, ((Circle)ents[4]).Center,
				((DBText)ents[5]).Position, ((MText)ents[6]).Location, ((BlockReference)ents[7]).Position, spline.GetFitPointAt(0) };
			// Each moved point must lie within 1e-6 of the converted point, and its text becomes
			// the failure message.
			Assert.All(moved, m => Assert.True(m.DistanceTo(new Point3d(p.X, p.Y, 0)) < 1e-6, m.ToString()));
		}
	}
}
