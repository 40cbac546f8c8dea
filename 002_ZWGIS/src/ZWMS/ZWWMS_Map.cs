using System;

namespace ZWMS
{
    /// <summary>
    /// Holds the selected map-service parameters. The localization argument is accepted but not
    /// stored.
    /// </summary>
    public class ZWWMS_Map
    {
        public WMS.WMS_SelectedParams _wmsparams;
        public Exception Error;
        /// <summary>
        /// The downloaded image file.
        /// </summary>
        public string RasterPath;

        public ZWWMS_Map(WMS.WMS_SelectedParams wmsparams, string localization)
        {
            this._wmsparams = wmsparams;
        }

        /// <summary>
        /// A map is valid when getting it raised no error.
        /// </summary>
        public bool IsValidMap() => Error == null;
    }
}
