/*
 * Draws every shape of a DotSpatial feature set into the current space of the working database and
 * attaches each shape's attribute row to the entities drawn for it. Evaluate reprojects the set
 * when the options carry a projection. It then opens the single transaction that all drawing and
 * data writes share, and commits it after the loop. Each part of a shape range becomes one entity
 * from the point, line or polygon drawer, chosen by feature type. Options must be set before
 * Evaluate. DataColumns must be set for attributes to be saved and for ids to be collected in
 * Drawn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using DotSpatial.Data;
using ZWLibrary;
using Shape = DotSpatial.Data.Shape;

namespace ZWGIS;

public class ShpDrawer
{
    private readonly FeatureSet _fs;
    internal DataColumnCollection DataColumns;

    protected Database db;
    protected Transaction tr;

    public ShpDrawer(FeatureSet fs)
    {
        _fs = fs;
        db = HostApplicationServices.WorkingDatabase;
    }

    internal GIS.SHP_Import_options Options { get; set; }

    internal ObjectIdCollection Drawn { get; set; } = new();

    internal string ProgressLabel { get; set; } = "";

    internal ErrorStatus Evaluate()
    {
        if (Options == null)
        {
            // Without options nothing is drawn, and a non-OK status is returned before any
            // transaction opens.
            return (ErrorStatus)374;
        }

        if (Options.Projection != null)
        {
            // Runs before any shape is read, so every drawn coordinate is already in the target
            // projection.
            _fs.Reproject(Options.Projection);
        }

        // Kept in a field because the Draw overloads and saveData read it. They work only while
        // the using block below is open.
        tr = db.TransactionManager.StartTransaction();

        using (tr)
        {
            var range = _fs.ShapeIndices;
            Draw(range);
            tr.Commit();
        }

        return ErrorStatus.OK;
    }

    internal void Draw(List<ShapeRange> sr)
    {
        if (sr.Count == 0)
        {
            return;
        }

        var pb = new ProgressBar(ProgressLabel, sr.Count);
        for (var i = 0; i < sr.Count; i++)
        {
            pb.Step();
            // Shapes are fetched by loop index, and true asks for attributes, which saveData
            // passes to AppendData.
            var shape = _fs.GetShape(i, true);
            Draw(shape);
        }

        pb.Stop();
    }

    protected virtual void Draw(Shape shape)
    {
        try
        {
            var range = shape.Range;
            var drawn = new ObjectIdCollection();
            Draw(range, ref drawn);
            saveData(shape, drawn);
        }
        catch (SystemException e)
        {
            // A failing shape is printed and skipped, so the rest still draw. This includes the
            // NotSupportedException thrown for an unknown feature type, which derives from
            // SystemException. Parts already appended stay in the drawing without data.
            ZWPrinter.Print(e);
        }
    }

    private void saveData(Shape shape, ObjectIdCollection ids)
    {
        if (DataColumns == null)
        {
            return;
        }

        foreach (ObjectId id in ids)
        {
            ShpDataAppender appender = new(id, tr);
            // The attribute array must line up with DataColumns by index. The table is named after
            // the feature set.
            appender.AppendData(_fs.Name, DataColumns, shape.Attributes);
            Drawn.Add(id);
        }
    }

    protected void Draw(ShapeRange range, ref ObjectIdCollection drawn)
    {
        // Opened for write once per shape, so that each part can be appended.
        var bt = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

        foreach (var prange in range.Parts)
        {
            SHP_Drawer drawer;
            switch (range.FeatureType)
            {
                case FeatureType.Point:
                    drawer = new SHP_PointDrawer(prange);
                    break;
                case FeatureType.Line:
                    drawer = new SHP_LineDrawer(prange);
                    break;
                case FeatureType.Polygon:
                    drawer = new SHP_PolygonDrawer(prange);
                    break;
                default:
                    throw new NotSupportedException();
            }

            drawer.Draw();
            bt.AppendEntity(drawer.Drawn);
            tr.AddNewlyCreatedDBObject(drawer.Drawn, true);
            // A multipart shape yields one id per part, and every one of them gets the same
            // attribute row.
            drawn.Add(drawer.Drawn.ObjectId);
        }
    }
}
