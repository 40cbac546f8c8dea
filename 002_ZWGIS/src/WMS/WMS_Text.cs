namespace WMS
{
    /// <summary>
    /// The WMS library's texts: those of the ZWGIS language pack.
    /// </summary>
    public class WMS_Text : ZWGIS.ZWGis_Text
    {
    }
}
