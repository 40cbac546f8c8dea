/*
 * Tests the OpenStreetMap commands against a local GisServer on a free port. The constructor
 * rewrites OSM_Config.txt beside the add-in so the tile and static-map addresses point at that
 * server, and it empties the tile cache. Dispose restores the config text and the default proxy,
 * then stops the server. xUnit builds a new instance for each test, so every test gets its own
 * server and config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using OSM;
using OSM.MapService;
using Xunit;
using ZW_OSM;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Point = NetTopologySuite.Geometries.Point;

namespace ZWGis.Tests
{
	/// <summary>Each test gets its own tile and static-map stand-in, named in the settings beside the add-in.</summary>
	public class OsmTests : IDisposable
	{
		static readonly string Dir = Path.GetDirectoryName(typeof(OSM_Params).Assembly.Location);
		static readonly string Config = Path.Combine(Dir, "OSM_Config.txt");
		static readonly string Cache = Path.Combine(Dir, "OSM_Maps");
		readonly GisServer.Server _server = new GisServer.Server(0);
		/// <summary>
		/// Field initializers run before the constructor body, so this reads the config before it
		/// is overwritten and Dispose can restore it.
		/// </summary>
		readonly string _config = File.ReadAllText(Config);
		readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;

		public OsmTests()
		{
			_server.Start();
			File.WriteAllText(Config, "DefaultMapLink=https://www.openstreetmap.org/#map=12/0/0\nTileServer.M=" + _server.Url + "osm\n"
				+ "TileServer.H=" + _server.Url + "hot\nStaticMapAddress=" + _server.Url + "staticmap\nStaticMapKey=k\n");
			// The cache is emptied so cached-file counts reflect only this test's downloads.
			if (Directory.Exists(Cache)) Directory.Delete(Cache, true);
		}

		public void Dispose()
		{
			File.WriteAllText(Config, _config);
			WebRequest.DefaultWebProxy = _proxy;
			_server.Stop();
		}

		static List<RasterImage> Images()
		{
			using (var tr = Cad.Start())
				return Cad.Space(tr).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<RasterImage>().ToList();
		}

		/// <summary>Once the dialog shows: notes its link and texts, then sets the link (if given) and presses OK, or Cancel.</summary>
		static List<string> Answer(string link)
		{
			var seen = new List<string>();
			Cad.OnDialog<OSM_NanoBrowser>(form =>
			{
				var box = form.Controls.OfType<TextBox>().Single();
				// seen[0] is the link box's text as the dialog opened, before it is replaced.
				seen.Add(box.Text);
				seen.AddRange(form.Controls.Cast<Control>().Select(c => c.Text).Concat(new[] { form.Text }));
				if (link == null) form.CancelButton.PerformClick();
				else { box.Text = link; form.AcceptButton.PerformClick(); }
			});
			return seen;
		}

		[Fact]
		public void OpenStreetMap_shows_the_link_at_the_view_centre_and_draws_nine_tiles_on_OK_nothing_on_cancel()
		{
			Cad.NewDrawing();
			Zoom.Extends(new Extents3d(new Point3d(119.9, 29.9, 0), new Point3d(120.1, 30.1, 0)));
			var seen = Answer("https://www.openstreetmap.org/#map=12/49.81212/19.03878");
			var output = Cad.Run("OpenStreetMap");
			// The view centre (120, 30) appears as latitude/longitude, so the link ends "/30/120".
			Assert.EndsWith("/30/120", seen[0]);
			Assert.DoesNotContain(seen, t => t.Contains("failed to load"));
			var images = Images();
			Assert.Equal(9, images.Count);
			// tiles x 2263..2265, y 1391..1393 at zoom 12; each image from its tile's south-west corner
			Assert.Equal(new[] { 18.896484375, 18.984375, 19.072265625 }, images.Select(i => i.Orientation.Origin.X).Distinct().OrderBy(x => x));
			Assert.Equal(new[] { 49.72448, 49.78126, 49.83798 }, images.Select(i => Math.Round(i.Orientation.Origin.Y, 5)).Distinct().OrderBy(y => y));
			// At zoom 12 a tile spans 360 / 4096 = 0.087890625 degrees. Tile x 2263 gives 2263 ×
			// 0.087890625 − 180 = 18.896484375.
			Assert.All(images, i => Assert.Equal(0.087890625, i.Orientation.Xaxis.Length, 9));
			Assert.Contains("12/2264/1392", output);
			var view = ActiveView.Extents;
			Assert.Equal(18.896484375, view.MinPoint.X, 9);
			Assert.Equal(49.72448, view.MinPoint.Y, 5);
			// The view spans the three tile columns: 18.896484375 + 3 × 0.087890625 = 19.16015625.
			Assert.Equal(19.16015625, view.MaxPoint.X, 9);

			Cad.NewDrawing();
			Zoom.Extends(new Extents3d(new Point3d(500000, 5500000, 0), new Point3d(501000, 5501000, 0)));
			seen = Answer(null);
			Cad.Run("OpenStreetMap");
			// The box shows the link accepted earlier in this test, not one built from the view
			// centre. Cancel then draws nothing.
			Assert.Equal("https://www.openstreetmap.org/#map=12/49.81212/19.03878", seen[0]);
			Assert.Empty(Images());
		}

		[Fact]
		public void ZoomBielsko_shows_the_Bielsko_box()
		{
			Cad.NewDrawing();
			Cad.Run("ZoomBielsko");
			var view = ActiveView.Extents;
			Assert.Equal(18.996048, view.MinPoint.X, 9);
			Assert.Equal(49.7976662, view.MinPoint.Y, 9);
			Assert.Equal(19.0900538, view.MaxPoint.X, 9);
			Assert.Equal(49.842605, view.MaxPoint.Y, 9);
		}

		[Fact]
		public void Test_OSM_gets_its_tiles_from_the_fixed_server_through_the_proxy_and_prints_the_outcome()
		{
			Cad.NewDrawing();
			// With the proxy set to the local server, requests to the fixed tile server reach it.
			WebRequest.DefaultWebProxy = new WebProxy(_server.Url);
			var output = Cad.Run("Test_OSM");
			Assert.Contains("OSM_ZWMapInserter_Test: OK", output);
			Assert.Contains("1 passed, 0 failed", output);
			// Nine tiles of the hot layer at zoom 12 end up in the cache.
			Assert.Equal(9, Directory.GetFiles(Cache, "*203_0_113_10_hot_12_*.png").Length);
		}

		[Fact]
		public void DynamicMap_covers_the_view_and_is_replaced_by_a_map_of_the_new_view_when_the_view_changes()
		{
			Cad.NewDrawing();
			Zoom.Extends(new Extents3d(new Point3d(19, 49.8, 0), new Point3d(19.1, 49.9, 0)));
			var path = Path.Combine(Dir, "dynamic.png");
			// A 4 by 4 bitmap is enough; only the image's placement is checked.
			using (var bmp = new System.Drawing.Bitmap(4, 4)) bmp.Save(path);
			using (var tr = Cad.Start()) { DynamicMap.Insert(path, tr); tr.Commit(); }
			var image = Images().Single();
			Assert.Equal(new Point3d(19, 49.8, 0), image.Orientation.Origin);
			// The image covers the view: its origin is the view minimum and its height is the
			// view's 0.1.
			Assert.Equal(0.1, image.Orientation.Yaxis.Length, 9);

			Cad.Run("ZoomBielsko");
			image = Images().Single();
			Assert.NotEqual(path, image.Path);
			Assert.True(File.Exists(image.Path));
			Assert.True(image.Orientation.Origin.DistanceTo(new Point3d(18.996048, 49.7976662, 0)) < 1e-9);
			// After the view change, the new image's width equals the Bielsko box width:
			// 19.0900538 − 18.996048 = 0.0940058.
			Assert.Equal(0.0940058, image.Orientation.Xaxis.Length, 7);
		}

		[Fact]
		public void Zoom_calculator_picks_the_deepest_zoom_at_which_the_area_fits()
		{
			var bielsko = new Library.BBox(18.996048, 49.7976662, 19.0900538, 49.842605);
			Assert.Equal(13, new OSM_Zoom_calculator().Zoom(new Library.BBox(0, 0, 1024, 768), bielsko, 1));
			// For the same area and 1024 by 768 box, a third argument of 1 gives zoom 13 and 2
			// gives 12.
			Assert.Equal(12, new OSM_Zoom_calculator().Zoom(new Library.BBox(0, 0, 1024, 768), bielsko, 2));
		}

		[Fact]
		public void Tiles_come_from_the_cache_before_a_download_and_a_missing_one_is_reported_while_the_others_are_drawn()
		{
			Cad.NewDrawing();
			var request = new OSM_Params(_server.Url + "osm");
			request.Add(new ZoomParam(5));
			request.Add(new CenterParam(new Point(19, 49.8)));
			// The first draw downloads and caches all nine tiles around the centre at zoom 5.
			using (var tr = Cad.Start()) new OSM_ZWMapInserter(request, GIS.CRC.DefaultProjection.Projection, tr).Draw();
			var cached = Directory.GetFiles(Cache);
			Assert.Equal(9, cached.Length);
			File.Delete(cached[4]);
			// With one cached tile deleted and the server stopped, the second draw can only use
			// the cache.
			_server.Stop();
			var errors = new List<string>();
			using (var tr = Cad.Start())
			{
				var inserter = new OSM_ZWMapInserter(request, GIS.CRC.DefaultProjection.Projection, tr);
				inserter.ErrorOccured += (s, e) => errors.Add(e.ToString());
				inserter.Draw();
				Assert.Equal(8, inserter.Drawn.Count);
			}
			// The one missing tile raises a single error while the other eight are drawn from the
			// cache.
			Assert.Equal(new[] { "Error: InvalidInput" }, errors);
		}
	}
}
