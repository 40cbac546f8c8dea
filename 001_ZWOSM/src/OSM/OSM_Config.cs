using System.Collections.Generic;
using System.IO;

namespace OSM
{
    /// <summary>
    /// The settings beside the add-in (OSM_Config.txt), one key=value a line, read anew each time.
    /// </summary>
    public class OSM_Config
    {
        readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        public static OSM_Config Config => new OSM_Config(Path.Combine(ZW_OSM.ZW_OSM.Path, "OSM_Config.txt"));
        OSM_Config(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0) _values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
        /// <summary>
        /// Null for a key the file does not have.
        /// </summary>
        public string AsString(string key) => _values.TryGetValue(key, out string value) ? value : null;
    }
}
