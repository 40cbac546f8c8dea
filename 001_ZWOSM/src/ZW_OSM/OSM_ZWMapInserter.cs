/*
 * Draws a 3 by 3 block of map tiles around the tile that TilesFactory.ByPosition gives for the
 * requested centre and zoom. Draw walks the block, takes each tile from a repository built on the
 * server address, hands it to OSM_TileInserter within the shared transaction and records each
 * inserted raster's id in Drawn. Progress goes out through four events: one at the start, a
 * success or error for each tile attempted, and one at completion.
 */
using Library;
using OSM;
using OSM.Leaflet;
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using GIS.CRC;
using GeoLibrary;

namespace ZW_OSM
{
    using DotSpatial.Projections;
    using NetTopologySuite.Geometries;

    public class OSM_ZWMapInserter : Drawable
    {
        ProjectionInfo Projection;
        OSM_Params oSM_Params;
        public TilesRepo _repo;
        public OSM_ZWMapInserter(OSM_Params oSM_Params, ProjectionInfo projection, Transaction tr) : base(tr)
        {
            this.oSM_Params = oSM_Params;
            string address = oSM_Params.Server.Address;
            _repo = new TilesRepo(BasePath(), address);
            Projection = projection;
        }
        private static string BasePath()
        {
            string result = ZW_OSM.Path + @"\OSM_Maps";
            UserFile.EnsurePathExist(result + @"\tmp.txt");
            return result;
        }
        /// <summary>
        /// Nine, the number of tiles Draw attempts.
        /// </summary>
        public override int ItemsCount()
        {
            return TilesRowCount * TilesColumnsCount;
        }

        public event EventHandler DrawingStarted;
        public event EventHandler ErrorOccured;
        public event EventHandler TileInserted;
        public event EventHandler DrawingComplete;
        protected virtual void OnDrawingStarted(EventArgs e) { DrawingStarted?.Invoke(this, e); }
        protected virtual void OnErrorOccured(EventArgs e) { ErrorOccured?.Invoke(this, e); }
        protected virtual void OnTileInserted(OSM_EventArgs e) { TileInserted?.Invoke(this, e); }
        protected virtual void OnDrawingComplete(EventArgs e) { DrawingComplete?.Invoke(this, e); }

        public int TilesRowCount => 3;
        public int TilesColumnsCount => 3;
        /// <summary>
        /// Recomputed from Center and Zoom on every access; the double zoom is truncated, so 12.7
        /// becomes tile zoom 12.
        /// </summary>
        private OSM.Leaflet.Tile tile => OSM.Leaflet.TilesFactory.ByPosition(Center, (int)Zoom);

        public override ErrorStatus Draw()
        {
            OnDrawingStarted(EventArgs.Empty);
            try
            {
                // Columns form the outer loop, so ids are added column by column and the centre
                // tile is the fifth attempted; a failed tile shifts every later index down.
                for (int col = -1; col <= 1; col++)
                    for (int row = -1; row <= 1; row++)
                    {
                        OSM.Leaflet.Tile Tile = new OSM.Leaflet.Tile(tile.X + col, tile.Y + row, tile.Zoom);
                        var inserter = new OSM_TileInserter(_repo.Get(Tile), Tr, Projection);
                        var result = inserter.Insert();
                        if (result != ErrorStatus.Ok)
                            OnErrorOccured(new ZWLibrary.ErrorArgs(result));
                        else
                        {
                            Drawn.Add(inserter.Map.ObjectId);
                            OnTileInserted(new Tile_EventArgs(Tile));
                        }
                    }
            }
            catch (Exception e)
            {
                // An exception stops the remaining tiles, yet DrawingComplete is still raised and
                // Draw still returns Ok.
                OnErrorOccured(new Exception_Args(e));
            }
            OnDrawingComplete(EventArgs.Empty);
            return ErrorStatus.Ok;
        }

        private Point Center => oSM_Params.Center;
        private double Zoom => oSM_Params.Zoom;
    }
}
