/*
 * Prints each event's arguments as text on a new line.
 */
using System;
using ZWLibrary;

namespace ZW_OSM
{
    public class Tile_Printer_EventHandler
    {
        public static void Step(object sender, EventArgs args) { ZWPrinter.Print("\n" + args.ToString()); }
    }
}
