using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DotSpatial.Projections;
using Xunit;
using Point = NetTopologySuite.Geometries.Point;

namespace ZWGis.Tests
{
	public class WfsTests
	{
		static bool Completed;

		/// <summary>Fills the WFS dialog through its own controls once it shows; the boxes it opens are answered with
		/// their own buttons: EPSG:2180 in the CRS choice, OK in the completion message. Closes the dialog if it stays open.</summary>
		static void WhenShown(Action<Form> fill)
		{
			EventHandler h = null, box = null;
			Completed = false;
			box = (s, e) =>
			{
				var b = Application.OpenForms.OfType<Form>().LastOrDefault(x => x.Visible && x.Modal && !(x is ZWGIS.WFS.ZWWFS_Import_Form));
				if (b == null) return;
				if (b.Controls.Find("crs_combo", false).FirstOrDefault() is ComboBox crs) crs.SelectedItem = crs.Items.Cast<string>().First(c => c.StartsWith("EPSG:2180"));
				else Completed = true;
				b.Controls.OfType<Button>().First().PerformClick();
			};
			h = (s, e) =>
			{
				var f = Application.OpenForms.OfType<ZWGIS.WFS.ZWWFS_Import_Form>().FirstOrDefault(x => x.Visible);
				if (f == null) return;
				Application.Idle -= h;
				Application.Idle += box;
				try { fill(f); } finally { Application.Idle -= box; if (f.DialogResult == DialogResult.None) f.Close(); }
			};
			Application.Idle += h;
		}

		static string[] Fill(Form f, string server)
		{
			Cad.Get<ComboBox>(f, "server_combo").Text = server;
			Cad.Get<Button>(f, "connect_button").PerformClick();
			Cad.Get<RadioButton>(f, "user_radio").Checked = true;
			if (Cad.Get<Button>(f, "crs_button").Enabled) Cad.Get<Button>(f, "crs_button").PerformClick();
			var types = Cad.Get<ComboBox>(f, "type_combo").Items.Cast<string>().ToArray();
			Cad.Get<Button>(f, "import_button").PerformClick();
			return types;
		}

		[Fact]
		public void WfsImport_draws_the_features_inside_the_picked_range()
		{
			using (var server = new GisServer.Server(0))
			{
				server.Start();
				Cad.NewDrawing();
				string[] types = null;
				WhenShown(f => types = Fill(f, server.Url + "wfs"));
				var output = Cad.Run("WfsImport", "502000,215000", "502900,215900");
				Assert.Equal(new[] { "gis:Budynek", "gis:Droga", "gis:PunktAdresowy" }, types);
				Assert.Contains("Features read: 2.", output);
				var list = ZwHost.Host.List();
				Assert.Contains("closed 502100,215100 502130,215100 502130,215120 502100,215120 502100,215100", list);
				Assert.Contains("closed 502800,215800 502840,215800 502840,215830 502800,215830 502800,215800", list);
				Assert.Contains("\n2 entities", list);
				Assert.True(Completed);
			}
		}

		static int ClosedPort()
		{
			var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		[Fact]
		public void An_unreachable_server_is_reported_and_the_box_is_asked_in_the_server_axis_order()
		{
			Cad.NewDrawing();
			ZWGIS.ActiveCRS.CRS = ProjectionInfo.FromEpsgCode(2180);
			string[] types = null;
			WhenShown(f => types = Fill(f, "http://127.0.0.1:" + ClosedPort() + "/wfs"));
			var output = Cad.Run("WfsImport");
			Assert.Empty(types);
			Assert.Contains("Failed to connect to the server.", output);
			Assert.Contains("Choose a feature type and a coordinate system.", output);
			Assert.Contains("0 entities", ZwHost.Host.List());
			Assert.False(Completed);

			var culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
			try
			{
				var model = new WFS.WFS_Import_Model { Server = "http://host/wfs", FeatureType = "gis:Droga", Inverted = true,
					Area = new WFS.WFS_Area(new Point(502900.5, 215000), new Point(502000, 215900), ProjectionInfo.FromEpsgCode(2180)) };
				Assert.Equal("http://host/wfs?SERVICE=WFS&VERSION=2.0.0&REQUEST=GetFeature&TYPENAMES=gis:Droga&SRSNAME=urn:ogc:def:crs:EPSG::2180" +
					"&BBOX=215000,502000,215900,502900.5,urn:ogc:def:crs:EPSG::2180", model.Request);
				model.Inverted = false;
				Assert.EndsWith("&BBOX=502000,215000,502900.5,215900,urn:ogc:def:crs:EPSG::2180", model.Request);
			}
			finally { Thread.CurrentThread.CurrentCulture = culture; }
		}
	}
}
