/*
 * Writes selected drawing objects to a shapefile. The constructor narrows the selection to points
 * or polylines. Run then calls initialize, which picks a point, polygon or line shapefile for what
 * remains. It then calls evaluate, which copies each object's geometry and attributes into the
 * file and saves it, reprojecting when a target projection is given. Every object is read through
 * the transaction passed in, so that transaction must stay open until Run returns.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;
using GIS;

using DotSpatial.Data;
using DotSpatial.Projections;

namespace ZWGIS
{
    public class ZWSHP_Exporter
    {
        /// <summary>
        /// Holds the objects to export after filtering; it stays null when the selection has
        /// neither points nor polylines.
        /// </summary>
        public ObjectIdCollection Selected;
        public Shapefile _shapefile;
        public Transaction _tr;

        /// <summary>
        /// Alias of the shapefile's attribute table; PrepareData fills it.
        /// </summary>
        DataTable _data;

        public Gis_Export_options Options;

        public ZWSHP_Exporter(ObjectIdCollection selected, Gis_Export_options options, Transaction tr)
        {
            Options = options;
            _tr = tr;
            Filter(selected);
        }

        /// <summary>
        /// Polylines take precedence over points: with 3 points and 2 polylines selected, Selected
        /// ends up as the 2 polylines. When neither type is present, Selected is not assigned.
        /// </summary>
        private void Filter(ObjectIdCollection selected)
        {
            var e = new Entities(selected);
            var points = e.Filter(typeof(DBPoint),_tr);
            if (points.Count > 0) Selected = points;
            var polys = e.Filter(typeof(Polyline), _tr);
            if (polys.Count > 0) Selected = polys; 
        }

        public virtual ErrorStatus initialize()
        {
            // A null and an empty selection both mean there is nothing to export.
            if (Selected == null) return ErrorStatus.NoPreviousSelection;
            if (Selected.Count == 0) return ErrorStatus.NoPreviousSelection;
            initFile();
            // No shapefile means the selection did not match any of the three geometry types.
            if (_shapefile == null) return ErrorStatus.FileNotFound;
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Any exception is reported as IncompleteObject; writing the file and its data print the
        /// error text first.
        /// </summary>
        public ErrorStatus Run()
        {
            try
            {
                ErrorStatus res;
                res = initialize();
                if (res == ErrorStatus.OK)
                    res = evaluate();

                return res;
            }
            catch { return ErrorStatus.IncompleteObject; }
        }



        /// <summary>
        /// Attributes and features must be filled before Save writes the file.
        /// </summary>
        public virtual ErrorStatus evaluate()
        {
            PrepareData();
            Save();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Closed polylines are tested before all polylines, so a set of closed polylines becomes a
        /// polygon shapefile rather than a line shapefile. A mix of open and closed polylines falls
        /// through to the line test.
        /// </summary>
        private void initFile()
        {
            if (onlyPointsSelected())
            {
                _shapefile = new PointShapefile();
                return;
            }
            if (onlyPolygonsSelected())
            {
                _shapefile = new PolygonShapefile();
                return;
            }
            if (onlyPolylinesSelected())
                _shapefile = new LineShapefile();


        }

        private bool onlyPointsSelected()
        {
            foreach (ObjectId id in Selected)
                if (!(_tr.GetObject(id, OpenMode.ForRead) as Entity is DBPoint)) return false;
            return true;
        }

        private bool onlyPolygonsSelected()
        {
            try
            {
                foreach (ObjectId id in Selected)
                {

                    var poly = _tr.GetObject(id, OpenMode.ForRead) as Polyline;
                    if (poly == null) return false;
                    // One open polyline is enough to reject the polygon type.
                    if (!poly.Closed) return false;
                }
                return true;
            }
            catch (System.Exception e) { ZWLibrary.ZWPrinter.Print(e); }
            return true;
        }

        private bool onlyPolylinesSelected()
        {
            try
            {
                foreach (ObjectId id in Selected)
                    if (!(_tr.GetObject(id, OpenMode.ForRead) is Polyline)) return false;
            }
            catch (System.Exception e) { ZWPrinter.Print(e); }
            return true;
        }

        internal virtual void Save()
        {
            try
            {
                // The attribute table is written beside the .shp file, under the same base name
                // with a .dbf extension.
                string effectivename = Path.ChangeExtension(Options.Path, ".dbf");
                _shapefile.Attributes.Filename = effectivename;
                _shapefile.AttributesPopulated = true;
                // The source projection is assigned before Reproject, so the coordinates are
                // converted from it to the target.
                _shapefile.Projection = Options.CurentProjection;
                if (Options.TargetProjection!=null)
                    _shapefile.Reproject(Options.TargetProjection);

                // The second argument permits overwriting an existing file at that path.
                _shapefile.SaveAs(Path.ChangeExtension(Options.Path, ".shp"), true);
            }
            catch (System.Exception e)
            {
                ZWPrinter.Print(e);
                // Rethrowing lets Run turn the failure into IncompleteObject after the message is
                // printed.
                throw;
            }
        }

        private void PrepareData()
        {
            try
            {
                _data = _shapefile.DataTable;
                var ed = Application.DocumentManager.MdiActiveDocument.Editor;
                foreach (var item in Selected)
                {
                    var ent = ShpEntityFactory.Create((ObjectId)item, _tr);
                    var dict = ent.Data;
                    // An object without an attribute dictionary is skipped entirely, so it adds no
                    // feature to the file.
                    if (dict == null) continue;
                    foreach (var val in dict)
                    {
                        DotSpatial.Data.Field f = new DotSpatial.Data.Field(val.Key);
                        // A column is added the first time a key appears, so objects with
                        // different keys widen the table for every row. All columns are created as
                        // strings.
                        if (!_data.Columns.Contains(val.Key))
                        {
                            var col = new DataColumn(f.ToString(), typeof(string));

                            _data.Columns.Add(col);
                        }
                    }

                    // The feature is added only after its columns exist, so the row it creates can
                    // take every key of this object.
                    var fe = _shapefile.AddFeature(ent.feature);
                    fe.DataRow.BeginEdit();
                    foreach (var val in dict)
                    {
                        // Values are stored as text to match the string columns.
                        fe.DataRow[val.Key] = val.Value.ToString();
                    }
                    fe.DataRow.EndEdit();

                }
            }
            catch (System.Exception e) { ZWPrinter.Print(e); throw; }
        }

    }

    /// <summary>
    /// Export variant whose initialize builds the selection from fixed handle strings instead of
    /// the filtered selection.
    /// </summary>
    internal class ZWSHP_Exporter_test : ZWSHP_Exporter
    {

        public ZWSHP_Exporter_test(Gis_Export_options opts, Transaction tr) : base (null,  opts, tr)
        { 
            Options.Path = "c:\\Szansa\\ZWGis\\exporttest.shp";
        }
        public override ErrorStatus initialize()
        {
            var ids = new string[] { "938B", "938A" };
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            try
            {
                Selected = new ObjectIdCollection();
                foreach (var id in ids)
                    Selected.Add(new ZWObjectId(id, _tr).Id);
                ErrorStatus res = base.initialize();
                if (res != ErrorStatus.OK) return res;
            }
            catch (System.Exception e) { ZWPrinter.Print(e); }
            // An exception thrown while looking up the handles is printed, and OK is still
            // returned.
            return ErrorStatus.OK;
        }
    }
}
