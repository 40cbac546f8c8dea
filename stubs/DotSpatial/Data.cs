// Stand-in for DotSpatial.Data, written for this project (DotSpatial is not served):
// shapefiles (.shp/.shx/.dbf/.prj) are read and written by NetTopologySuite.IO.Esri.Shapefile, reprojection by ProjNET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    public enum FeatureType { Unspecified, Point, Line, Polygon, MultiPoint }

    public struct Vertex
    {
        public double X, Y;
        public Vertex(double x, double y) { X = x; Y = y; }
    }

    // One connected part: a point, a line, or a polygon ring (shell or hole, closing vertex included).
    public class PartRange : IEnumerable<Vertex>
    {
        readonly CoordinateSequence _seq;
        internal PartRange(CoordinateSequence seq) { _seq = seq; }
        public int NumVertices => _seq.Count;
        public IEnumerator<Vertex> GetEnumerator()
        {
            for (var i = 0; i < _seq.Count; i++) yield return new Vertex(_seq.GetX(i), _seq.GetY(i));
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ShapeRange
    {
        internal ShapeRange(Geometry g, FeatureType type)
        {
            FeatureType = type;
            Parts = Sequences(g).Where(s => s.Count > 0).Select(s => new PartRange(s)).ToList();
        }
        public FeatureType FeatureType { get; }
        public List<PartRange> Parts { get; }

        internal static IEnumerable<CoordinateSequence> Sequences(Geometry g) => g switch
        {
            Point p => new[] { p.CoordinateSequence },
            LineString l => new[] { l.CoordinateSequence },
            Polygon p => new[] { p.Shell }.Concat(p.Holes).Select(r => r.CoordinateSequence),
            _ => Enumerable.Range(0, g.NumGeometries).SelectMany(i => Sequences(g.GetGeometryN(i))),
        };
    }

    public class Shape
    {
        internal Shape(ShapeRange range, object[] attributes) { Range = range; Attributes = attributes; }
        public ShapeRange Range { get; }
        public object[] Attributes { get; }
    }

    public class Field : DataColumn
    {
        public Field(string columnName) : base(columnName, typeof(string)) { }
    }

    public class Feature
    {
        internal Feature(Geometry geometry, DataRow row) { Geometry = geometry; DataRow = row; }
        public Geometry Geometry { get; }
        public DataRow DataRow { get; }
    }

    public class AttributeTable
    {
        public string Filename { get; set; }
        public DataTable Table { get; } = new DataTable();
    }

    public class FeatureSet
    {
        readonly List<Geometry> _shapes = new List<Geometry>();

        public FeatureSet(FeatureType type) { FeatureType = type; }

        public FeatureType FeatureType { get; }
        public string Name { get; set; }
        public ProjectionInfo Projection { get; set; }
        public AttributeTable Attributes { get; } = new AttributeTable();
        public DataTable DataTable => Attributes.Table;
        public bool AttributesPopulated { get; set; } = true;

        /// <summary>
        /// Each read builds a new list from the stored geometries, so changes made to the returned
        /// list don't reach the feature set, unlike DotSpatial, where the property holds one kept
        /// list.
        /// </summary>
        public List<ShapeRange> ShapeIndices => _shapes.Select(g => new ShapeRange(g, FeatureType)).ToList();

        public Shape GetShape(int index, bool getAttributes) =>
            new Shape(new ShapeRange(_shapes[index], FeatureType), getAttributes ? DataTable.Rows[index].ItemArray : null);

        public Feature AddFeature(Geometry geometry)
        {
            var row = DataTable.NewRow();
            DataTable.Rows.Add(row);
            _shapes.Add(geometry);
            return new Feature(geometry, row);
        }

        // Moves every coordinate from Projection to target; without a known source nothing can move.
        public void Reproject(ProjectionInfo target)
        {
            if (Projection == null || target == null) return;
            foreach (var g in _shapes)
            {
                foreach (var s in ShapeRange.Sequences(g))
                {
                    var xy = new double[2 * s.Count];
                    var z = new double[s.Count];
                    for (var i = 0; i < s.Count; i++) { xy[2 * i] = s.GetX(i); xy[2 * i + 1] = s.GetY(i); z[i] = s.HasZ ? s.GetZ(i) : double.NaN; }
                    Projections.Reproject.ReprojectPoints(xy, z, Projection, target, 0, s.Count);
                    for (var i = 0; i < s.Count; i++) { s.SetX(i, xy[2 * i]); s.SetY(i, xy[2 * i + 1]); if (s.HasZ) s.SetZ(i, z[i]); }
                }
                g.GeometryChanged();
            }
            Projection = target;
        }

        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException(fileName + " already exists");
            var columns = DataTable.Columns.Cast<DataColumn>().ToList();
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var fields = columns.Select(c => ToDbfField(c, names)).ToArray();
            var shapeType = FeatureType switch
            {
                FeatureType.Point => ShapeType.Point,
                FeatureType.Line => ShapeType.PolyLine,
                FeatureType.Polygon => ShapeType.Polygon,
                _ => ShapeType.MultiPoint,
            };
            var options = new ShapefileWriterOptions(shapeType, fields) { Projection = Projection?.ToEsriString() };
            if (Projection == null) File.Delete(Path.ChangeExtension(fileName, ".prj"));
            using (var writer = EsriShapefile.OpenWrite(fileName, options))
            {
                for (var r = 0; r < _shapes.Count; r++)
                {
                    // A polygon in a line file is written as its rings, the way DotSpatial writes each part in the file's type.
                    writer.Geometry = FeatureType == FeatureType.Line && _shapes[r] is Polygon p ? p.Boundary : _shapes[r];
                    for (var c = 0; c < columns.Count; c++)
                    {
                        var v = DataTable.Rows[r][c];
                        fields[c].Value = v is DBNull ? null
                            : fields[c] is DbfCharacterField ? Convert.ToString(v, CultureInfo.InvariantCulture)
                            : Convert.ChangeType(v, DbfType(columns[c].DataType), CultureInfo.InvariantCulture);
                    }
                    writer.Write();
                }
            }
            Name = Path.GetFileNameWithoutExtension(fileName);
            Attributes.Filename = Path.ChangeExtension(fileName, ".dbf");
        }

        static Type DbfType(Type t) => Type.GetTypeCode(t) switch
        {
            TypeCode.Byte or TypeCode.SByte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 => typeof(int),
            TypeCode.UInt32 or TypeCode.Int64 or TypeCode.UInt64 => typeof(long),
            TypeCode.Single or TypeCode.Double or TypeCode.Decimal => typeof(double),
            TypeCode.DateTime => typeof(DateTime),
            TypeCode.Boolean => typeof(bool),
            _ => typeof(string),
        };

        // dBASE names are at most 10 characters; a clash after cutting gets a number at its end.
        DbfField ToDbfField(DataColumn c, HashSet<string> used)
        {
            var name = c.ColumnName.Length > 10 ? c.ColumnName.Substring(0, 10) : c.ColumnName;
            for (var n = 1; !used.Add(name); n++) name = name.Substring(0, Math.Min(name.Length, 10 - n.ToString().Length)) + n;
            var type = DbfType(c.DataType);
            if (type != typeof(string)) return DbfField.Create(name, type);
            var length = DataTable.Rows.Cast<DataRow>().Select(r => r[c] is DBNull ? 0 : Encoding.UTF8.GetByteCount(Convert.ToString(r[c], CultureInfo.InvariantCulture))).DefaultIfEmpty(0).Max();
            return new DbfCharacterField(name, Math.Max(1, Math.Min(254, length)));
        }

        internal void Read(string fileName)
        {
            using (var reader = EsriShapefile.OpenRead(fileName))
            {
                foreach (var f in reader.Fields)
                    DataTable.Columns.Add(f.Name, f switch
                    {
                        DbfCharacterField _ => typeof(string),
                        DbfNumericInt32Field _ => typeof(int),
                        DbfNumericInt64Field _ => typeof(long),
                        DbfNumericDecimalField _ => typeof(decimal),
                        DbfDateField _ => typeof(DateTime),
                        DbfLogicalField _ => typeof(bool),
                        _ => typeof(double),
                    });
                while (reader.Read())
                    AddFeature(reader.Geometry).DataRow.ItemArray = reader.Fields.Select(f => f.Value ?? DBNull.Value).ToArray();
                if (!string.IsNullOrWhiteSpace(reader.Projection)) Projection = ProjectionInfo.FromEsriString(reader.Projection);
            }
            Name = Path.GetFileNameWithoutExtension(fileName);
            Attributes.Filename = Path.ChangeExtension(fileName, ".dbf");
        }
    }

    public class Shapefile : FeatureSet
    {
        internal Shapefile(FeatureType type) : base(type) { }

        public static Shapefile OpenFile(string fileName)
        {
            var shapeType = EsriShapefile.GetShapeType(fileName);
            Shapefile sf = shapeType.IsPoint() ? new PointShapefile()
                : shapeType.IsPolyLine() ? new LineShapefile()
                : shapeType.IsPolygon() ? new PolygonShapefile()
                : new Shapefile(FeatureType.MultiPoint);
            sf.Read(fileName);
            return sf;
        }
    }

    public class PointShapefile : Shapefile { public PointShapefile() : base(FeatureType.Point) { } }

    public class LineShapefile : Shapefile { public LineShapefile() : base(FeatureType.Line) { } }

    public class PolygonShapefile : Shapefile { public PolygonShapefile() : base(FeatureType.Polygon) { } }
}
