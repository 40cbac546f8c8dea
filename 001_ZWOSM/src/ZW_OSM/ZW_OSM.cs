/*
 * Holds shared helpers: an error event handler that prints the event arguments, a text provider
 * that reads strings from a resource assembly next to the plug-in, and static accessors for the
 * plug-in's name, major version and folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZW_OSM
{
    public class ZWPrinter_ErrorHandler
    {
        public static void Print(object sender, EventArgs e)
        {
            ZWLibrary.ZWPrinter.Print("\n" + e.ToString());
        }
    }
    public class OSM_Texts : Library.ITextProvider
    {
        /// <summary>
        /// Static, so the resources load once per process; if loading fails it stays null and every
        /// later get retries the load.
        /// </summary>
        private static System.Resources.ResourceManager resourceManager;
        public string get(string ID)
        {
            if (resourceManager is null)
                initResources();
            try
            {
                // If initResources failed, resourceManager is still null and this throws, which
                // falls through to the fallback text, as a missing ID does.
                string text = resourceManager.GetString(ID);
                if (text != null) return text;
            }
            catch (Exception)
            {

            }
            // Missing or unloadable texts come back as this marker plus the ID, never as null.
            return "failed to load resource: " + ID;
        }

        private void initResources()
        {
            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ZW_OSM_LP.dll";
                Assembly lp = Assembly.UnsafeLoadFrom(path);
                resourceManager = new System.Resources.ResourceManager("LP.Properties.Resources", lp);
            }
            catch (Exception)
            {
            }
        }

    }
    public class ZW_OSM
    {
        public static string Name { get => Assembly.GetExecutingAssembly().GetName().Name; }
        public static string Version { get => Assembly.GetExecutingAssembly().GetName().Version.Major.ToString(); }
        public static string Path { get => System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
    }
}
