/*
 * Implements the OpenStreetMap command in three steps. Initialize asks the user for map parameters
 * through OSM_NanoBrowser, seeded with the last map link recentred on the current view, and stops
 * the command when it gets OSM_Params_Null. Evaluate draws the tiles in one transaction with
 * progress and error handlers attached and keeps their ids. Finalize zooms the view to those ids
 * in a second transaction. The chosen link is kept in a static holder, so the next run in the same
 * session starts from it.
 */
using System;
using GIS.CRC;
using GeoLibrary;

using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using DotSpatial.Projections;
using OSM;

namespace ZW_OSM
{
    class OpenStreetMap_cmd : ZWLibrary.Cmd
    {
        private OSM_ZWMapInserter inserter;
        private ObjectIdCollection Map;
        private const string CMDNAME = "OpenStreetMap";
        private OSM_Params SelLeafletParams;
        public override string cmdname()
        {
            return CMDNAME;
        }
        public override string helpID()
        {
            return "";
        }
        public override string helppath()
        {
            return "";
        }

        private class OpenStreetMap_cmd_mem
        {
            /// <summary>
            /// Starts from the configured default link and is overwritten after each accepted run.
            /// </summary>
            public string link = OSM_Config.Config.AsString("DefaultMapLink");
        }
        static OpenStreetMap_cmd_mem mem = new OpenStreetMap_cmd_mem();

        [ZwSoft.ZwCAD.Runtime.CommandMethod(CMDNAME)]
        public static void Run()
        {
            OpenStreetMap_cmd cmd = new OpenStreetMap_cmd();

            // A user break skips both later steps.
            if (cmd.Initialize() != ErrorStatus.Ok) return;
            cmd.Evaluate();
            cmd.Finalize();
        }

        private ErrorStatus Initialize()
        {
            Library.ITextProvider texts = new OSM_Texts();
            var browser = new OSM_NanoBrowser(userDataFolder, texts, DefaultMapLink);
            browser.AskForParams();
            SelLeafletParams = browser.SelectedParams();
            if (SelLeafletParams is OSM_Params_Null) return ErrorStatus.UserBreak;
            // Stores the browser's final view so that the next run reopens it.
            mem.link = browser.View;
            return ErrorStatus.Ok;
        }

        private string DefaultMapLink
        {
            get
            {
                string result = mem.link;
                var px = ZWLibrary.CurentView.Center.ToGeoPoint();
                // X is compared with the longitude range and Y with the latitude range. Outside
                // those ranges the last stored link is kept unchanged.
                if (-180 < px.X && px.X < 180 && -90 < px.Y && px.Y < 90)
                    result = OSM.MapService.LinkFactory.ReplaceCenter(mem.link, px);
                return result;
            }
        }

        private ProjectionInfo Projection => DefaultProjection.Projection;

        private string userDataFolder
        {
            get
            {
                string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // With a major version of 2 the path ends in Cache\2, so each major version gets
                // its own cache folder.
                return roaming + @"\Szansa\" + ZW_OSM.Name + @"\Cache\" + ZW_OSM.Version;
            }
        }

        private void Evaluate()
        {
            if (SelLeafletParams is null) return;
            startTransaction();
            using (tr)
            {
                inserter = new OSM_ZWMapInserter(SelLeafletParams, Projection, tr);
                inserter.ErrorOccured += ZWPrinter_ErrorHandler.Print;
                inserter.DrawingStarted += ZWLibrary.ProgressBar_EventHandler.Initialize;
                inserter.TileInserted += ZWLibrary.ProgressBar_EventHandler.Step;
                // Each inserted tile both advances the progress bar and prints the tile's event
                // arguments.
                inserter.TileInserted += Tile_Printer_EventHandler.Step;
                inserter.DrawingComplete += ZWLibrary.ProgressBar_EventHandler.Finalize;
                inserter.Draw();
                // Finalize reads Map, so it must run after Evaluate.
                Map = inserter.Drawn;
                tr.Commit();
            }
        }

        private void Finalize()
        {
            startTransaction();
            using (tr)
            {
                ZWLibrary.Zoom.Extends(Map, tr);
                tr.Commit();
            }
        }
    }
}
