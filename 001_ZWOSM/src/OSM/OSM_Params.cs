using NetTopologySuite.Geometries;

namespace OSM
{
    /// <summary>
    /// What a map request names: the tile server, the zoom and the centre (longitude, latitude).
    /// </summary>
    public class OSM_Params
    {
        public ServerParam Server { get; }
        public double Zoom { get; private set; }
        public Point Center { get; private set; }
        public OSM_Params(string address)
        {
            Server = new ServerParam(address);
        }
        public void Add(ZoomParam zoom) { Zoom = zoom.Zoom; }
        public void Add(CenterParam center) { Center = center.Center; }
    }

    /// <summary>
    /// The params of a cancelled dialog.
    /// </summary>
    public class OSM_Params_Null : OSM_Params
    {
        public OSM_Params_Null() : base(null) { }
    }

    public class ServerParam
    {
        public string Address { get; }
        public ServerParam(string address) { Address = address; }
    }

    public class ZoomParam
    {
        public double Zoom { get; }
        public ZoomParam(double zoom) { Zoom = zoom; }
    }

    public class CenterParam
    {
        public Point Center { get; }
        public CenterParam(Point center) { Center = center; }
    }
}
