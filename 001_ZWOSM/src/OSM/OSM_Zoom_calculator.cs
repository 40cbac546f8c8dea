/*
 * Picks a tile zoom level that fits a geographic box into a viewport, comparing the horizontal and
 * vertical fit and keeping the tighter one.
 */
using Library;
using System;

namespace OSM
{
    public class OSM_Zoom_calculator
    {
        public int Zoom(BBox Viewport, BBox mapArea, int paddingFactor)
        {
            // Both latitude bounds go to Mercator Y, and the centre latitude is the inverse of
            // their midpoint, so it is centred in projected space rather than in degrees.
            double lowerMercatorY = Math.Log((Math.Sin(AngleConverter.Deg2Rad(mapArea.Min.Y)) + 1) / Math.Cos(AngleConverter.Deg2Rad(mapArea.Min.Y)));
            double upperMercatorY = Math.Log((Math.Sin(AngleConverter.Deg2Rad(mapArea.Max.Y)) + 1) / Math.Cos(AngleConverter.Deg2Rad(mapArea.Max.Y)));
            double Center_Latitude = AngleConverter.Rad2Deg(Math.Atan(Math.Sinh((lowerMercatorY + upperMercatorY) / 2)));
            double widthFit = mapArea.Width / Viewport.Width;
            
            double centerProjected = Math.Log(Math.Tan(Math.PI * (0.25 + Center_Latitude / 360)));
            double upperProjected = Math.Log(Math.Tan(Math.PI * (0.25 + mapArea.Max.Y / 360)));
            double heightZoom = Viewport.Height / 2 / (40.7436654315252 * (upperProjected - centerProjected));
            double heightFit = 360.0 / (heightZoom * 256.0);
            double fit = Math.Max(widthFit, heightFit) * paddingFactor;

            // Example: a box 0.1 wide in a viewport 256 wide with padding 1 gives 360 / 0.1 =
            // 3600, log2 about 11.8, truncated to zoom 11; padding 2 gives 10.
            return (int)Math.Log(360.0 / (fit * 256.0),2);
        }
    }
}
