using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GIS
{
    /// <summary>
    /// The map server addresses the import dialogs offer, one a line in a settings file; a missing
    /// file offers none.
    /// </summary>
    public class GisServers : List<string>
    {
        public GisServers(string path)
        {
            if (File.Exists(path))
                AddRange(File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0));
        }
    }
}
