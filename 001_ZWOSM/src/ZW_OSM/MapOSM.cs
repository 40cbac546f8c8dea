/*
 * Registers a test command and keeps one raster map image in the drawing that is replaced whenever
 * the view changes. Insert(path, tr) places a given image over the current view and hooks Update
 * to the document's ViewChanged event. Update then erases the previous raster and inserts a new
 * one, downloaded for the current view's min and max points. The static _map field is the shared
 * state: EraseLast needs it set, so an Insert must run before the first Update.
 */
using OSM;
using System;
using System.Net;
using System.Reflection;
using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using GeoLibrary;
using ZW_OSM.Tests.OSM;
using ZWLibrary;

namespace ZW_OSM
{
    class Test_OSM_cmd
    {
        [ZwSoft.ZwCAD.Runtime.CommandMethod("Test_OSM")]
        public static void
        Run()
        {
            // Runs the suite's three phases in order; any exception is rethrown to the host.
            OSM_TestSuite suit = new OSM_TestSuite();
            try
            {
                suit.Initialize();
                suit.Evaluate();
                suit.Finalize();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
    public class DynamicMap
    {
        /// <summary>
        /// The most recently inserted raster; each Insert overwrites it, and EraseLast erases what
        /// its Def() returns.
        /// </summary>
        static ZWLibrary.Raster _map;
        public static ZwSoft.ZwCAD.Geometry.Vector2d ViewSize
        {
            get => new ZwSoft.ZwCAD.Geometry.Vector2d(ZWLibrary.CurentView.Width, ZWLibrary.CurentView.Height);
        }
        public static void Insert(ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            string path = RandomPath();
            import(path);
            _map = new ZWLibrary.Raster(path);
            var size = ZWLibrary.CurentView.Size;
            _map.Insert(ZWLibrary.CurentView.Min.As2D(), size, tr); }
        private static void import(string path)
        {
            var curentView = ZWLibrary.CurentView.Size;
            using (var webClient = new WebClient())
            {
                var request = new Geoapify_Request(curentView.MinPoint.ToGeoPoint(), curentView.MaxPoint.ToGeoPoint());
                webClient.DownloadFile(request.Query(), path);
            }
        }
        /// <summary>
        /// Builds a unique .png path in the assembly's folder from a random file name stripped of
        /// its extension.
        /// </summary>
        private static string RandomPath() => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".png";
        public static void Insert(string path, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            _map = new ZWLibrary.Raster(path);
            var size = ZWLibrary.CurentView.Size;
            _map.Insert(ZWLibrary.CurentView.Min.As2D(), size, tr);
            // Each call adds another subscription, so after two calls Update runs twice per view
            // change.
            doc.ViewChanged += Update;
        }

        public static void Update(object sender, EventArgs e)
        {
            Document doc = sender as Document;
            using (DocumentLock dl = doc.LockDocument())
            {
                var tr = doc.Database.TransactionManager.StartTransaction();
                using (tr)
                    try
                    {
                        EraseLast(tr);
                        Insert(tr);
                    }
                    catch (Exception ex)
                    {
                        ZWLibrary.ZWPrinter.Print(ex.Message);
                    }
                    finally
                    {
                        // The transaction is committed even when the erase or the insert failed;
                        // the error is only printed.
                        tr.Commit();
                    }
                dl.Dispose();
            }
        }
        private static void EraseLast(ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {_map.Def().Erase();}
    }
}
