using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using static Library.Knowledge;

namespace WMS
{
    /// <summary>
    /// Downloads the map for the selected parameters into the maps folder. Result tells whether
    /// the server was reached and whether it answered with an image; a failure is also printed.
    /// </summary>
    public class WMS_Importer
    {
        protected WMS_SelectedParams _wmsparams;
        protected Library.ITextProvider _txts { get; } = new WMS_Text();
        string _mapsLocalization;

        public ZWMS.ZWWMS_Map map { get; private set; }
        public Uri Request { get; private set; }
        public Status Result { get; protected set; }

        public WMS_Importer(WMS_SelectedParams wmsparams, string mapsLocalization)
        {
            Init(wmsparams, mapsLocalization);
        }

        /// <summary>
        /// The parameters are given later by Init.
        /// </summary>
        public WMS_Importer()
        {
        }

        public void Init(WMS_SelectedParams wmsparams, string mapsLocalization)
        {
            _wmsparams = wmsparams;
            _mapsLocalization = mapsLocalization;
        }

        public int Width() => _wmsparams.Image.Width;
        public int Height() => _wmsparams.Image.Height;

        /// <summary>
        /// Image pixels per drawing unit across the range.
        /// </summary>
        public double scaleRatio() => Width() / _wmsparams.Range.Width;

        public virtual void Evaluate()
        {
            map = new ZWMS.ZWWMS_Map(_wmsparams, _mapsLocalization);
            Request = request();
            try
            {
                using (WebClient wc = new WebClient())
                {
                    byte[] data = wc.DownloadData(Request);
                    // A WMS server tells of a failure with an XML exception report, not an error
                    // status.
                    if (!wc.ResponseHeaders[HttpResponseHeader.ContentType].StartsWith("image/"))
                    {
                        map.Error = new WebException(Encoding.UTF8.GetString(data));
                        Result = Status.Error_raster_not_downloaded;
                        ZWLibrary.ZWPrinter.Print(_txts.get("IDS_falied_to_download_map") + " " + map.Error.Message);
                        return;
                    }
                    Directory.CreateDirectory(_mapsLocalization);
                    map.RasterPath = Path.Combine(_mapsLocalization, "WMS_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + _wmsparams.Image.Extension);
                    File.WriteAllBytes(map.RasterPath, data);
                    Result = Status.OK;
                }
            }
            catch (WebException e)
            {
                map.Error = e;
                Result = Status.ERROR_connecting;
                ZWLibrary.ZWPrinter.Print(_txts.get("IDS_falied_to_connect") + " " + e.Message);
            }
        }

        private Uri request()
        {
            Library.BBox r = _wmsparams.Range;
            string bbox = string.Join(",", new[] { r.Min.X, r.Min.Y, r.Max.X, r.Max.Y }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
            return new Uri(_wmsparams.Capabilities.Server.Url + "?SERVICE=WMS&VERSION=" + _wmsparams.Capabilities.Version + "&REQUEST=GetMap&"
                + _wmsparams.Layers + "&" + _wmsparams.Styles + "&" + _wmsparams.CRS + "&BBOX=" + bbox
                + "&WIDTH=" + Width() + "&HEIGHT=" + Height() + "&FORMAT=" + _wmsparams.Image.Format);
        }
    }
}
