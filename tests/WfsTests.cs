/*
 * Tests the WFS import command against a local GisServer and against a closed port. Fill drives
 * the import form through its controls and returns the feature types the server listed. The static
 * Completed flag records whether the completion message appeared, so Fill resets it at the start
 * of each run.
 */
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Projections;
using Xunit;
using static ZWGis.Tests.Cad;

namespace ZWGis.Tests
{
	public class WfsTests
	{
		/// <summary>
		/// Set only by the completion message handler, so a run that never finishes leaves it
		/// false.
		/// </summary>
		static bool Completed;

		/// <summary>Fills the WFS dialog through its own controls; when the server answers, EPSG:2180 is chosen in the
		/// CRS box and the completion message is answered with its own buttons.</summary>
		static string[] Fill(Form f, string server)
		{
			Completed = false;
			Get<ComboBox>(f, "server_combo").Text = server;
			Click(f, "connect_button");
			Get<RadioButton>(f, "user_radio").Checked = true;
			var types = Get<ComboBox>(f, "type_combo").Items.Cast<string>().ToArray();
			// With no types, the CRS and completion handlers are not queued, because those dialogs
			// never open.
			if (types.Length > 0)
			{
				OnDialog<Form>(b =>
				{
					var crs = Get<ComboBox>(b, "crs_combo");
					crs.SelectedItem = crs.Items.Cast<string>().First(c => c.StartsWith("EPSG:2180"));
					Click(b, "ok_button");
				});
				Click(f, "crs_button");
				// Dismisses the completion message with its first button.
				OnDialog<Form>(b => { Completed = true; b.Controls.OfType<Button>().First().PerformClick(); });
			}
			Click(f, "import_button");
			return types;
		}

		[Fact]
		public void WfsImport_draws_the_features_inside_the_picked_range()
		{
			using (var server = new GisServer.Server(0))
			{
				server.Start();
				NewDrawing();
				string[] types = null;
				OnDialog<ZWGIS.WFS.ZWWFS_Import_Form>(f => types = Fill(f, server.Url + "wfs"));
				// The two points are the corners of the picked range. Only two features fall
				// inside them, as the read count shows.
				var output = Run("WfsImport", "502000,215000", "502900,215900");
				Assert.Equal(new[] { "gis:Budynek", "gis:Droga", "gis:PunktAdresowy" }, types);
				Assert.Contains("Features read: 2.", output);
				var list = ZwHost.Host.List();
				Assert.Contains("closed 502100,215100 502130,215100 502130,215120 502100,215120 502100,215100", list);
				Assert.Contains("closed 502800,215800 502840,215800 502840,215830 502800,215830 502800,215800", list);
				AssertEntities(2);
				Assert.True(Completed);
			}
		}

		[Fact]
		public void An_unreachable_server_is_reported_and_nothing_is_drawn()
		{
			NewDrawing();
			ZWGIS.ActiveCRS.CRS = ProjectionInfo.FromEpsgCode(2180);
			string[] types = null;
			OnDialog<ZWGIS.WFS.ZWWFS_Import_Form>(f => types = Fill(f, "http://127.0.0.1:" + ClosedPort() + "/wfs"));
			var output = Run("WfsImport");
			Assert.Empty(types);
			Assert.Contains("Failed to connect to the server.", output);
			Assert.Contains("Choose a feature type and a coordinate system.", output);
			AssertEntities(0);
			Assert.False(Completed);
		}
	}
}
