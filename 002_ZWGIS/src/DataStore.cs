/*
 * Base store that discards appended values and reads back an empty list unless a subclass
 * overrides both.
 */
using System.Collections.Generic;

namespace ZWGIS
{
    internal class DataStore
    {
        public virtual void Append(string v)
        {
        }

        public virtual void Read(out List<string> data)
        {
            data = new List<string>();
        }
    }
}
