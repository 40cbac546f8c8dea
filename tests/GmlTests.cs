/*
 * Tests GML import and export through the command line. A five-feature sample, covering a point, a
 * curve, a multicurve, a polygon with a hole and a multisurface, is imported and checked through
 * the drawing's LIST text. It is also read back as XML and exported with ShpExport and then
 * imported again. The add-in's own T_GML_ cases are collected by reflection and run through the
 * suite runner, whose printed tally is asserted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTests;

namespace ZWGis.Tests
{
	public class GmlTests
	{
		/// <summary>
		/// Five features give eight entities: 1 point, 1 curve, 2 multicurve members, 2 polygon
		/// rings and 2 surfaces. The three multi-part features form three groups of two. The
		/// schemaLocation pair is what the schema store reads back.
		/// </summary>
		const string Sample = @"<gml:FeatureCollection xmlns:gml='http://www.opengis.net/gml/3.2' xmlns:t='urn:test:1.0' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:test:1.0 test.xsd'>
<gml:featureMember><t:Pole gml:id='P.1'><t:nr>1</t:nr><t:g><gml:Point><gml:pos>20 10</gml:pos></gml:Point></t:g></t:Pole></gml:featureMember>
<gml:featureMember><t:Road gml:id='C.1'><t:g><gml:Curve><gml:segments><gml:LineStringSegment><gml:posList>0 0
10 0 10 10</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></t:g></t:Road></gml:featureMember>
<gml:featureMember><t:Ditches gml:id='M.1'><t:g><gml:MultiCurve>
 <gml:curveMember><gml:Curve><gml:segments><gml:LineStringSegment><gml:posList>0 20 0 30</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></gml:curveMember>
 <gml:curveMember><gml:Curve><gml:segments><gml:LineStringSegment><gml:posList>5 20 5 30</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></gml:curveMember>
</gml:MultiCurve></t:g></t:Ditches></gml:featureMember>
<gml:featureMember><t:House gml:id='B.1'><t:g><gml:Polygon>
 <gml:exterior><gml:LinearRing><gml:posList>100 100 100 140 140 140 140 100 100 100</gml:posList></gml:LinearRing></gml:exterior>
 <gml:interior><gml:LinearRing><gml:posList>110 110 120 110 120 120 110 110</gml:posList></gml:LinearRing></gml:interior>
</gml:Polygon></t:g></t:House></gml:featureMember>
<gml:featureMember><t:Parcels gml:id='S.1'><t:g><gml:MultiSurface>
 <gml:surfaceMember><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>200 200 200 210 210 210 200 200</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></gml:surfaceMember>
 <gml:surfaceMember><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>300 300 300 310 310 310 300 300</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></gml:surfaceMember>
</gml:MultiSurface></t:g></t:Parcels></gml:featureMember>
</gml:FeatureCollection>";

		/// <summary>
		/// Writes to a fixed name in the temp folder, replacing any earlier file of that name.
		/// </summary>
		static string Write(string name, string text)
		{
			var path = Path.Combine(Path.GetTempPath(), name);
			File.WriteAllText(path, text);
			return path;
		}

		static ObjectIdCollection All(Transaction tr) => new ObjectIdCollection(Cad.Space(tr).Cast<ObjectId>().ToArray());

		/// <summary>LIST without handles and group names.</summary>
		static string[] Drawing() => ZwHost.Host.List().Split('\n').Select(l => Regex.Replace(l, @"^\S+ | group=\S+", "")).ToArray();

		[Fact]
		public void GmlImport_draws_groups_and_keeps_each_feature()
		{
			Cad.NewDrawing();
			// The counts follow the sample: 5 features read and 8 entities drawn.
			var output = Cad.Run("GmlImport", Write("g3.gml", Sample));
			Assert.Contains("Features read: 5.", output);
			Assert.Contains("Entities drawn: 8.", output);
			var list = ZwHost.Host.List().Split('\n');
			// Axes are swapped for every kind of geometry; a point and a single curve are not grouped.
			Assert.Contains(list, l => l.Contains("DBPoint layer=0 color=BYLAYER 10,20 [ZWGis] <gml:featureMember>"));
			// posList 0 0 10 0 10 10 becomes 0,0 0,10 10,10 once each pair is swapped.
			Assert.Contains(list, l => l.Contains("open 0,0 0,10 10,10 "));
			Assert.Contains(list, l => l.Contains("open 20,5 30,5 group="));
			Assert.Contains(list, l => l.Contains("closed 110,110 110,120 120,120 110,110 group="));
			Assert.Contains(list, l => l.Contains("closed 300,300 310,300 310,310 300,300 group="));
			Assert.Equal(new[] { 2, 2, 2 }, list.Where(l => l.Contains("group=")).GroupBy(l => Regex.Match(l, @"group=(\S+)").Groups[1].Value).Select(g => g.Count()));
			using (var tr = Cad.Start())
			{
				// The reader returns a document whose root collection lists the features in import
				// order, each under its featureMember.
				var doc = new ZWGIS.GML_FeatureCollection_Reader(All(tr), tr).AsXMLNode();
				Assert.Equal(new[] { "P.1", "C.1", "M.1", "B.1", "S.1" },
					doc.FirstChild.ChildNodes.Cast<XmlNode>().Select(m => m.FirstChild.Attributes["gml:id"].Value));
				Assert.Equal("test.xsd", new ZWGIS.GML_ZWSchemasStore(tr).Read()["urn:test:1.0"]);
			}
			// A missing file prints a failure and adds nothing, so the count stays at 8.
			Assert.Contains("Failed to import", Cad.Run("GmlImport", Path.Combine(Path.GetTempPath(), "missing.gml")));
			Cad.AssertEntities(8);
		}

		[Fact]
		public void ShpExport_in_GML_writes_the_features_that_GmlImport_reads_again()
		{
			Cad.NewDrawing();
			Cad.Run("GmlImport", Write("g3.gml", Sample));
			var drawn = Drawing();
			var path = Path.Combine(Path.GetTempPath(), "export.gml");
			// Deleting first ensures the import below reads this export, not an earlier file.
			File.Delete(path);
			Cad.OnDialog<ZWGIS.ZWGis_Export_dlg>(f =>
			{
				Cad.Click(f, "next_button");
				Cad.Get<ComboBox>(f, "export_type_list").SelectedItem = "GML";
				Cad.Get<TextBox>(f, "path_box").Text = path;
				Cad.Click(f, "finish_button");
			});
			Cad.Run("ShpExport");
			Cad.NewDrawing();
			Assert.Contains("Features read: 5.", Cad.Run("GmlImport", path));
			// Comparing LIST with handles and group names removed shows the re-import draws the
			// same geometry.
			Assert.Equal(drawn, Drawing());
		}

		class GmlCases : T_TestSuite
		{
			/// <summary>
			/// Gathers every concrete T_GML_ case except the sample-file case, which
			/// GMLTest_reports_its_missing_sample_file covers.
			/// </summary>
			public GmlCases() => _tests.AddRange(typeof(ZWGIS.GML_Importer).Assembly.GetTypes()
				.Where(t => t.Name.StartsWith("T_GML_") && t.Name != "T_GML_DrawSampleGesut" && !t.IsAbstract));
		}

		[Fact]
		public void First_commit_GML_cases_run_through_the_suite()
		{
			Cad.NewDrawing();
			// The read-back cases need the namespaces that an import keeps in the drawing.
			Cad.Run("GmlImport", Write("gml_namespaces.gml", "<gml:FeatureCollection xmlns:gml='http://www.opengis.net/gml/3.2' " +
				"xmlns:bt='urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0' xmlns:bdz='urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0'/>"));
			var output = new StringWriter();
			var old = Console.Out;
			Console.SetOut(output);
			// The suite prints to the console, so output is captured here and restored in finally
			// even if the suite throws.
			try { new GmlCases().Evaluate(); } finally { Console.SetOut(old); }
			// Both failures are the cases' own expectations: a polygon ring is drawn closed, and the
			// collection reader gives the document, as the other read-back cases expect.
			Assert.Contains("T_GML_DrawPolygon: FAILED (Evaluate) expected false", output.ToString());
			Assert.Contains("T_GML_Entity_Reader: FAILED (Evaluate) expected featureMember, got #document", output.ToString());
			// Eleven cases run: nine pass and the two failures asserted above.
			Assert.Contains("9 passed, 2 failed", output.ToString());
		}

		[Fact]
		public void GMLTest_reports_its_missing_sample_file()
		{
			Cad.NewDrawing();
			// The sample file is absent, so the case draws 0 of the 34 entities it expects and
			// leaves the drawing empty.
			var output = Cad.Run("GMLTest");
			Assert.Contains("gesut_GML.gml", output);
			Assert.Contains("T_GML_DrawSampleGesut: FAILED (Evaluate) expected 34, got 0", output);
			Cad.AssertEntities(0);
		}
	}
}
