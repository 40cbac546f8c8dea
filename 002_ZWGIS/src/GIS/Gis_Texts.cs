using Library;

namespace GIS
{
    /// <summary>
    /// The GIS library's own texts, asked for when a language pack has no entry: the id itself is
    /// shown, so a missing text stays visible.
    /// </summary>
    public class Gis_Texts : ITextProvider
    {
        public string get(string ID)
        {
            return ID;
        }
    }
}
