/*
 * Abstract importer base holding the source path and a ShpEntities list that only this assembly
 * can set.
 */
namespace ZWGIS;

public abstract class Gis_Importer
{
    public virtual string Path { get; set; }

    public Gis_Importer()
    {
    }

    public Gis_Importer(string path) : this()
    {
        Path = path;
    }

    public ShpEntities Entities { get; internal set; }
}
