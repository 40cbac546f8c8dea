/*
 * Tests the WMS import and test commands against a local GisServer, a closed port and a proxy, and
 * also drives the importer class directly. Fill sets up the import form: it ticks the second
 * listed layer and sets range mode, boundary and pixel width. It returns the layer names followed
 * by the offered CRS codes. Downloaded maps land in a WMS_Maps folder beside the importer
 * assembly, and each drawn raster image carries its GetMap request as ZWMS xdata.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DotSpatial.Projections;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using WMS;
using ZWGIS.WMS;
using static Library.Knowledge;

namespace ZWGis.Tests
{
	public class WmsTests
	{
		static string[] Fill(Form f, string server, bool userRange, bool boundary, int width)
		{
			Cad.Get<ComboBox>(f, "server_combo").Text = server;
			Cad.Get<Button>(f, "connect_button").PerformClick();
			var layers = Cad.Get<CheckedListBox>(f, "layers_list");
			// Index 1 is the second layer, "gminy" in the test server's list. An empty list, as
			// from an unreachable server, ticks nothing.
			if (layers.Items.Count > 0) layers.SetItemChecked(1, true);
			Cad.Get<RadioButton>(f, "user_radio").Checked = userRange;
			Cad.Get<CheckBox>(f, "boundary_check").Checked = boundary;
			Cad.Get<NumericUpDown>(f, "width_num").Value = width;
			// Read before import, so the names reflect what the connect step loaded.
			var read = layers.Items.Cast<WMSLayer>().Select(l => l.Name).Concat(Cad.Get<ComboBox>(f, "crs_combo").Items.Cast<string>()).ToArray();
			Cad.Get<Button>(f, "import_button").PerformClick();
			return read;
		}

		/// <summary>
		/// The folder the command's import downloads maps into.
		/// </summary>
		static string MapsDir => Path.Combine(Path.GetDirectoryName(typeof(ZWWMS_Importer).Assembly.Location), "WMS_Maps");

		[Fact]
		public void WMSTest_reports_that_its_live_server_is_out_of_reach()
		{
			using (var server = new GisServer.Server(0))
			{
				server.Start();
				Cad.NewDrawing();
				var old = System.Net.WebRequest.DefaultWebProxy;
				// The proxy refuses to tunnel, so the fixed https server is never asked.
				System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy(server.Url);
				try { Assert.Contains("Failed to connect to the server.", Cad.Run("WMSTest")); }
				finally { System.Net.WebRequest.DefaultWebProxy = old; }
				Cad.AssertEntities(0);
			}
		}

		[Fact]
		public void WmsImport_draws_the_chosen_layer_over_the_picked_range()
		{
			using (var server = new GisServer.Server(0))
			{
				server.Start();
				Cad.NewDrawing();
				string[] read = null;
				Cad.OnDialog<ZWWMS_Import_Form>(f => read = Fill(f, server.Url + "wms", true, false, 400));
				// The picked corners span 400 by 300 units. With width 400 the image is 400 by 300
				// pixels, and its lower-left corner 1000,2000 is the insertion point even though
				// it was picked second.
				Cad.Run("WmsImport", "1400,2300", "1000,2000");
				Assert.Equal(new[] { "powiaty", "gminy", "dzialki", "budynki", "EPSG:2180", "EPSG:4326", "EPSG:3857", "EPSG:2176", "EPSG:2177", "EPSG:2178", "EPSG:2179" }, read);
				var m = Regex.Match(ZwHost.Host.List(), "RasterImage .* at 1000,2000 size 400x300 \"(.+)\" xdata=ZWMS;(http://127.0.0.1:\\d+/wms\\?SERVICE=WMS&.*REQUEST=GetMap&LAYERS=gminy.*)\\r?\\n1 entities");
				Assert.True(m.Success, ZwHost.Host.List());
				// The downloaded image file must sit in MapsDir.
				Assert.Equal(MapsDir, Path.GetDirectoryName(m.Groups[1].Value));
				using (var img = System.Drawing.Image.FromFile(m.Groups[1].Value))
					Assert.Equal(new System.Drawing.Size(400, 300), img.Size);
			}
		}

		[Fact]
		public void A_boundary_clips_the_map_and_an_unreachable_server_is_reported_with_nothing_drawn()
		{
			using (var server = new GisServer.Server(0))
			{
				server.Start();
				Cad.NewDrawing();
				string handle;
				using (var tr = Cad.Start())
				{
					var pl = new Polyline();
					// A triangle used as the clipping boundary. Its handle answers the command's
					// prompt.
					foreach (var p in new[] { new Point2d(-40, -20), new Point2d(30, -20), new Point2d(0, 25) }) pl.AddVertexAt(pl.NumberOfVertices, p, 0, 0, 0);
					pl.Closed = true;
					handle = Cad.Add(tr, pl).Handle.ToString();
					tr.Commit();
				}
				Cad.OnDialog<ZWWMS_Import_Form>(f => Fill(f, server.Url + "wms", false, true, 500));
				Cad.Run("WmsImport", handle);
				// The image is placed at -50,-30 with size 100x60 and clipped to the triangle's
				// vertices.
				Assert.Contains("at -50,-30 size 100x60 ", ZwHost.Host.List());
				Assert.Contains(" clipped -40,-20 30,-20 0,25 xdata=ZWMS;", ZwHost.Host.List());
			}
			Cad.NewDrawing();
			string[] read = null;
			Cad.OnDialog<ZWWMS_Import_Form>(f => read = Fill(f, "http://127.0.0.1:" + Cad.ClosedPort() + "/wms", false, false, 100));
			var output = Cad.Run("WmsImport");
			Assert.Empty(read);
			Assert.Contains("Failed to connect to the server.", output);
			Assert.Contains("Choose at least one layer and a coordinate system.", output);
			Cad.AssertEntities(0);
		}

		/// <summary>
		/// Builds the importer input by hand. The fractional corners 0.5 and 400.25 show whether
		/// BBOX is written with a decimal point.
		/// </summary>
		static WMS_SelectedParams Params(string server, string layer) => new WMS_SelectedParams
		{
			Capabilities = new WMSCapabilities { Server = new WMSServer(server), Version = new WMS_Ver1_3_0() },
			Layers = new WMSLayers(new WMSLayer(layer)),
			Styles = new WMSStyles("default"),
			CRS = new WMSEPSG_fixed(new WMS_Ver1_3_0(), ProjectionInfo.FromEpsgCode(2180)),
			Range = new Library.BBox(0.5, 10, 400.25, 310),
			Image = new WMSPng(800, 600)
		};

		[Fact]
		public void The_importer_asks_for_the_map_in_invariant_numbers_and_draws_nothing_when_it_fails()
		{
			var culture = Thread.CurrentThread.CurrentCulture;
			var output = new StringWriter();
			var console = Console.Out;
			// Polish culture writes decimals with a comma, so the expected invariant query proves
			// the importer does not format numbers with the current culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
			Console.SetOut(output);
			// A fresh folder per run, so the later check that it does not exist shows that failed
			// downloads create no folder.
			string maps = Path.Combine(Path.GetTempPath(), "wms_" + Guid.NewGuid().ToString("N"));
			try
			{
				Cad.NewDrawing();
				var closed = new ZWWMS_Importer(Params("http://127.0.0.1:" + Cad.ClosedPort() + "/wms", "gminy"), maps);
				closed.Evaluate();
				Assert.Equal(Status.ERROR_connecting, closed.Result);
				Assert.Equal("?SERVICE=WMS&VERSION=1.3.0&REQUEST=GetMap&LAYERS=gminy&STYLES=default&CRS=EPSG:2180&BBOX=0.5,10,400.25,310&WIDTH=800&HEIGHT=600&FORMAT=image/png",
					closed.Request.Query);
				using (var server = new GisServer.Server(0))
				{
					server.Start();
					// The server does not offer "rzeki", so the download fails and the server's
					// LayerNotDefined reply reaches the output.
					var unknown = new ZWWMS_Importer(Params(server.Url + "wms", "rzeki"), maps);
					unknown.Evaluate();
					Assert.Equal(Status.Error_raster_not_downloaded, unknown.Result);
				}
				Assert.Contains("Failed to connect to the server.", output.ToString());
				Assert.Matches("(?s)Failed to download the map. .*LayerNotDefined", output.ToString());
				Assert.False(Directory.Exists(maps));
				Cad.AssertEntities(0);
			}
			finally { Thread.CurrentThread.CurrentCulture = culture; Console.SetOut(console); }
		}
	}
}
