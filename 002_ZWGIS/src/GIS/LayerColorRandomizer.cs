using System;

namespace GIS
{
    /// <summary>
    /// Colour indexes for new layers, drawn at random from 10 to 249, leaving out the basic colours
    /// and the greys.
    /// </summary>
    public class LayerColorRandomizer
    {
        static readonly Random random = new Random();

        public static short Get()
        {
            return (short)random.Next(10, 250);
        }
    }
}
