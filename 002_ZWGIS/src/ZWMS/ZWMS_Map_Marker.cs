/*
 * Creates and checks an extended-data marker that tags an object as a map under the application
 * name ZWMS.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWMS
{
    public class ZWMS_Map_Marker
    {
        public static string TAG = "ZWMS";

        public static ResultBuffer CreateMarker(string MapPath)
        {
            ResultBuffer v = new ResultBuffer();
            // Group code 1001 holds the registered application name and 1000 holds a string, here
            // the map path.
            v.Add(new TypedValue(1001, TAG));
            v.Add(new TypedValue(1000, MapPath));
            return v;
        }

        public static Boolean IsMarked(DBObject map)
        {
            ResultBuffer xdata = ZWLibrary.XData.Get(map, TAG);
            if (xdata == null)
                return false;
            ResultBufferEnumerator e = xdata.GetEnumerator();
            // The first value read is expected to be the application name, so a match on TAG marks
            // the object; the stored path is not checked.
            e.MoveNext();
            string s = (string)e.Current.Value;
            if (string.IsNullOrEmpty(s))
                return false;
            if (!s.Equals(TAG))
                return false;
            return true;
        }
    }
}
