/*
 * Supplies localized strings. An id is looked up in the resources of ZWGis_LP.dll, loaded from
 * this assembly's folder into a static ResourceManager. Any id missing or empty there comes from
 * the shared Gis_Texts. The static Get creates a new instance for each call, but all instances
 * share the static state.
 */
using System;
using System.Resources;
using System.Text;
using Library;
using GIS;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace ZWGIS
{
	public class ZWGis_Text : ITextProvider
	{
		static ResourceManager resourceManager;

		public static string Get(string ID)
		{
			ZWGis_Text texts = new ZWGis_Text();
			return texts.get(ID);
		}

		public string get(string ID)
		{
			// If loading fails, resourceManager stays null, so loading is tried again, and its
			// error box shown again, on every call.
			if (resourceManager == null)
			{
				initResources();
			}
			try
			{
				string retValue = resourceManager?.GetString(ID);
				// Empty or missing entries, or all of them when the resources did not load, are
				// taken from the shared Gis_Texts.
				if (string.IsNullOrEmpty(retValue))
				{
					return gis_Texts.get(ID);
				}
				return retValue;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
			}

			// This is reached only after an exception and returns the fixed text followed directly
			// by the id.
			return "failed to load resource" + ID;
		}

		void initResources()
		{
			try
			{
				Assembly assembly = Assembly.UnsafeLoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "ZWGis_LP.dll");
				resourceManager = new ResourceManager("LP.Properties.Resources", assembly);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
			}

		}

		static Gis_Texts gis_Texts = new Gis_Texts();
	}
}
