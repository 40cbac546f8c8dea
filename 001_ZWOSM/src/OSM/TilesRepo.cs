using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using OSM.Leaflet;

namespace OSM
{
    /// <summary>
    /// Tiles kept in a cache folder, named after their server and z/x/y; one that is not there yet
    /// is downloaded from the tile server.
    /// </summary>
    public class TilesRepo
    {
        readonly string _path;
        readonly string _address;
        public TilesRepo(string path, string address)
        {
            _path = path;
            _address = address;
        }
        /// <summary>
        /// A tile that cannot be downloaded comes back as a NullTileFile.
        /// </summary>
        public TileFile Get(Tile tile)
        {
            var file = new TileFile(tile, Path.Combine(_path, Regex.Replace(_address + "/" + tile, @"\W", "_") + ".png"));
            if (File.Exists(file.PathToInsert())) return file;
            try
            {
                using (var webClient = new WebClient())
                    File.WriteAllBytes(file.PathToInsert(), webClient.DownloadData(_address + "/" + tile + ".png"));
            }
            catch (WebException)
            {
                return new NullTileFile(tile);
            }
            return file;
        }
    }

    public class TileFile
    {
        readonly string _path;
        public Tile Tile { get; }
        public TileFile(Tile tile, string path)
        {
            Tile = tile;
            _path = path;
        }
        public string PathToInsert() => _path;
    }

    public class NullTileFile : TileFile
    {
        public NullTileFile(Tile tile) : base(tile, null) { }
    }
}
