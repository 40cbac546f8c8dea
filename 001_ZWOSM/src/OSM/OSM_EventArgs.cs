/*
 * Event argument types for map work: one carries a tile and prints it as zoom/x/y, the other
 * carries an exception and prints only its message.
 */
using System;

namespace OSM
{
    public class OSM_EventArgs : EventArgs { }

    public class Tile_EventArgs : OSM_EventArgs
    {
        public Leaflet.Tile Tile { get; }
        public Tile_EventArgs(Leaflet.Tile tile) { Tile = tile; }
        public override string ToString() => Tile.ToString();
    }

    public class Exception_Args : EventArgs
    {
        public Exception Exception { get; }
        public Exception_Args(Exception e) { Exception = e; }
        public override string ToString() => Exception.Message;
    }
}
