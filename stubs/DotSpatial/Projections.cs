// Stand-in for DotSpatial.Projections, written for this project (DotSpatial is not served):
// coordinate systems come from a small EPSG WKT table or a .prj text, and reprojection is handed to ProjNET.
using System;
using System.Collections.Generic;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        const string Etrs89 = "GEOGCS[\"ETRS89\",DATUM[\"European_Terrestrial_Reference_System_1989\",SPHEROID[\"GRS 1980\",6378137,298.257222101,AUTHORITY[\"EPSG\",\"7019\"]],TOWGS84[0,0,0,0,0,0,0],AUTHORITY[\"EPSG\",\"6258\"]],PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.0174532925199433,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4258\"]]";
        const string Wgs84 = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]],PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.0174532925199433,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4326\"]]";

        static string Projected(int code, string name, string projection, string cm, string k, string fe, string fn, string geog = Etrs89) =>
            $"PROJCS[\"{name}\",{geog},PROJECTION[\"{projection}\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",{cm}]," +
            $"PARAMETER[\"scale_factor\",{k}],PARAMETER[\"false_easting\",{fe}],PARAMETER[\"false_northing\",{fn}]," +
            $"UNIT[\"metre\",1,AUTHORITY[\"EPSG\",\"9001\"]],AUTHORITY[\"EPSG\",\"{code}\"]]";

        static readonly Dictionary<int, string> Wkt = new Dictionary<int, string>
        {
            [4326] = Wgs84,
            [4258] = Etrs89,
            [2176] = Projected(2176, "ETRS89 / Poland CS2000 zone 5", "Transverse_Mercator", "15", "0.999923", "5500000", "0"),
            [2177] = Projected(2177, "ETRS89 / Poland CS2000 zone 6", "Transverse_Mercator", "18", "0.999923", "6500000", "0"),
            [2178] = Projected(2178, "ETRS89 / Poland CS2000 zone 7", "Transverse_Mercator", "21", "0.999923", "7500000", "0"),
            [2179] = Projected(2179, "ETRS89 / Poland CS2000 zone 8", "Transverse_Mercator", "24", "0.999923", "8500000", "0"),
            [2180] = Projected(2180, "ETRS89 / Poland CS92", "Transverse_Mercator", "19", "0.9993", "500000", "-5300000"),
            [3857] = Projected(3857, "WGS 84 / Pseudo-Mercator", "Pseudo-Mercator", "0", "1", "0", "0", Wgs84),
        };

        internal CoordinateSystem Cs { get; }

        public int AuthorityCode { get; }

        public string Name => Cs.Name;

        ProjectionInfo(CoordinateSystem cs, int code)
        {
            Cs = cs;
            AuthorityCode = code;
        }

        /// <summary>
        /// This stub knows only the eight EPSG codes in its table, and any other code throws
        /// ArgumentOutOfRangeException. DotSpatial instead carries a large built-in table of EPSG
        /// codes.
        /// </summary>
        public static ProjectionInfo FromEpsgCode(int code)
        {
            if (!Wkt.TryGetValue(code, out var wkt))
                throw new ArgumentOutOfRangeException(nameof(code), code, "EPSG code not known to this DotSpatial stand-in");
            return new ProjectionInfo(new CoordinateSystemFactory().CreateFromWkt(wkt), code);
        }

        // A .prj text; its EPSG code is its AUTHORITY, or else the table entry that maps a test point alike.
        public static ProjectionInfo FromEsriString(string wkt)
        {
            var cs = new CoordinateSystemFactory().CreateFromWkt(wkt);
            var code = cs.Authority == "EPSG" ? (int)cs.AuthorityCode : Wkt.Keys.FirstOrDefault(k => SameAs(cs, FromEpsgCode(k).Cs));
            return new ProjectionInfo(cs, code);
        }

        /// <summary>
        /// This returns the OGC-style WKT that ProjNET writes for the parsed system, keeping its
        /// EPSG names. DotSpatial writes ESRI-flavoured WKT, with names such as GCS_ and D_
        /// prefixes.
        /// </summary>
        public string ToEsriString() => Cs.WKT;

        static bool SameAs(CoordinateSystem a, CoordinateSystem b)
        {
            if (a.GetType() != b.GetType() || Math.Abs(InverseFlattening(a) - InverseFlattening(b)) > 1e-6) return false;
            var wgs = new CoordinateSystemFactory().CreateFromWkt(Wgs84);
            var f = new CoordinateTransformationFactory();
            var pa = f.CreateFromCoordinateSystems(wgs, a).MathTransform.Transform(new[] { 19.5, 51.5 });
            var pb = f.CreateFromCoordinateSystems(wgs, b).MathTransform.Transform(new[] { 19.5, 51.5 });
            return Math.Abs(pa[0] - pb[0]) < 1e-3 && Math.Abs(pa[1] - pb[1]) < 1e-3;
        }

        static double InverseFlattening(CoordinateSystem c) =>
            Geographic(c).HorizontalDatum.Ellipsoid.InverseFlattening;

        static GeographicCoordinateSystem Geographic(CoordinateSystem c) => c as GeographicCoordinateSystem ?? ((ProjectedCoordinateSystem)c).GeographicCoordinateSystem;

        // ETRS89/GRS 80 and WGS 84 without datum shift count as one datum, as PROJ.4 (behind DotSpatial) takes them:
        // ProjNET would go through geocentric coordinates, which moves points by some millimetres.
        static bool Wgs84Like(GeographicCoordinateSystem g) =>
            Math.Abs(g.HorizontalDatum.Ellipsoid.SemiMajorAxis - 6378137) < 1e-3 && Math.Abs(g.HorizontalDatum.Ellipsoid.InverseFlattening - 298.2572) < 1e-4
            && (g.HorizontalDatum.Wgs84Parameters?.HasZeroValuesOnly ?? true);

        internal static MathTransform[] Transform(ProjectionInfo source, ProjectionInfo dest)
        {
            var f = new CoordinateTransformationFactory();
            GeographicCoordinateSystem a = Geographic(source.Cs), b = Geographic(dest.Cs);
            if (!Wgs84Like(a) || !Wgs84Like(b) || a.AngularUnit.RadiansPerUnit != b.AngularUnit.RadiansPerUnit)
                return new[] { f.CreateFromCoordinateSystems(source.Cs, dest.Cs).MathTransform };
            return new[] { f.CreateFromCoordinateSystems(source.Cs, a).MathTransform, f.CreateFromCoordinateSystems(b, dest.Cs).MathTransform };
        }
    }

    public static class Reproject
    {
        // xy holds x0,y0,x1,y1...; z may be null. Points that fail to convert become infinite.
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            var steps = ProjectionInfo.Transform(source, dest);
            for (var i = startIndex; i < startIndex + numPoints; i++)
            {
                double x = xy[2 * i], y = xy[2 * i + 1], h = z == null || double.IsNaN(z[i]) ? 0 : z[i];
                try { foreach (var mt in steps) mt.Transform(ref x, ref y, ref h); }
                catch (Exception) { x = y = double.PositiveInfinity; }
                xy[2 * i] = x;
                xy[2 * i + 1] = y;
                if (z != null && !double.IsNaN(z[i])) z[i] = h;
            }
        }
    }
}
