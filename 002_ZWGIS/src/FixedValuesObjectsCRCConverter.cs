/*
 * Reprojects drawing objects in place from the Source projection to the Target projection. Convert
 * opens one transaction on the active document and walks ObjectsToConvert. It hands each object,
 * by type, to an overload that rewrites its defining points through ZWPointConverter, then commits
 * once at the end. The transaction is kept in a field so the overloads, such as the 3D polyline
 * one, can open sub-objects in it. Objects of other types are opened but left unchanged.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using System;
using System.Linq;
using System.Text;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    public class FixedValuesObjectsCRCConverter : ICRCConverter
    {
        /// <summary>
        /// Objects given at construction; only the base ObjectsToConvert returns them, so a
        /// subclass that overrides that property ignores this list.
        /// </summary>
        ObjectIdCollection _items = null;
        /// <summary>
        /// Holds a value only while the using block in Convert runs; every transform overload opens
        /// objects through it.
        /// </summary>
        Transaction _tr = null;

        public FixedValuesObjectsCRCConverter(
            ObjectIdCollection items,
            ProjectionInfo source,
            ProjectionInfo target)
        {
            _items = items;
            Source = source;
            Target = target;
        }

        public ProjectionInfo Target { get; set; }
        public ProjectionInfo Source { get; set; }

        public virtual ObjectIdCollection ObjectsToConvert
        {
            get { return _items; }
        }

        public void Convert()
        {

            // With no objects there is nothing to open, so no transaction is started;
            // ObjectsToConvert is read again below, so an overriding getter runs twice.
            if (ObjectsToConvert == null)
                return;

            var db = Application.DocumentManager.MdiActiveDocument.Database;
            // The transaction is disposed when the block ends; if a transform throws, Commit is
            // skipped and disposal discards every change made so far.
            using (_tr = db.TransactionManager.StartTransaction())
            {
                transform(ObjectsToConvert);
                _tr.Commit();
            }
        }

        private void transform(ObjectIdCollection ids)
        {
            foreach (ObjectId id in ids)
            {
                // Every object is opened for write, even one whose type is not handled below.
                DBObject obj = _tr.GetObject(id, OpenMode.ForWrite);

                // Types are tested in this order and only the first match is converted; an object
                // of any other type keeps its coordinates.
                if (obj is DBPoint)
                    transform(obj as DBPoint);
                else if (obj is Line)
                    transform(obj as Line);
                else if (obj is Polyline)
                    transform(obj as Polyline);
                else if (obj is Polyline3d)
                    transform(obj as Polyline3d);
                else if (obj is Circle)
                    transform(obj as Circle);
                else if (obj is DBText)
                    transform(obj as DBText);
                else if (obj is MText)
                    transform(obj as MText);
                else if (obj is BlockReference)
                    transform(obj as BlockReference);
                else if (obj is Spline)
                    transform(obj as Spline);
            }
        }

        private void transform(DBPoint px)
        {
            px.Position = transform(px.Position);
        }

        private void transform(Line lx)
        {
            lx.StartPoint = transform(lx.StartPoint);
            lx.EndPoint = transform(lx.EndPoint);
        }

        /// <summary>
        /// The converted Z is dropped because lightweight polyline vertices are 2D, so the polyline
        /// keeps its own elevation.
        /// </summary>
        private void transform(Polyline pl)
        {
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                Point3d p = transform(pl.GetPoint3dAt(i));
                pl.SetPointAt(i, new Point2d(p.X, p.Y)); 
            }
        }

        private void transform(Polyline3d pl)
        {
            // A 3D polyline enumerates its vertex ids, and each vertex is a separate object that
            // must be opened for write through the same transaction to move it.
            var ids = pl.Cast<ObjectId>().ToArray();
            for (int i = 0; i < ids.Length; i++)
            {
                PolylineVertex3d v = _tr.GetObject(ids[i], OpenMode.ForWrite) as PolylineVertex3d;
                Point3d p = transform(v.Position);
                v.Position = p;
            }
        }

        /// <summary>
        /// Only the center moves; the radius keeps its value in drawing units.
        /// </summary>
        private void transform(Circle cx)
        {
            cx.Center = transform(cx.Center);
        }

        /// <summary>
        /// Both points are converted because the text's justification decides which of them places
        /// it.
        /// </summary>
        private void transform(DBText txt)
        {
            txt.AlignmentPoint = transform(txt.AlignmentPoint);
            txt.Position = transform(txt.Position);
        }

        private void transform(MText txt)
        {
            txt.Location = transform(txt.Location);
        }

        /// <summary>
        /// The block is only translated by the shift of its insertion point: a position moving from
        /// (0,0) to (5,-3) moves every part by (5,-3), while rotation and scale stay as they are.
        /// </summary>
        private void transform(BlockReference br)
        {
            var p = br.Position;
            var matrix = Matrix3d.Displacement(transform(p) - p);
            br.TransformBy(matrix);
        }

        /// <summary>
        /// Setting the fit points makes the spline recompute its control points, so the control
        /// points are converted only for a spline without fit points.
        /// </summary>
        private void transform(Spline spline)
        {
            for (int i = 0; i < spline.NumFitPoints; i++)
            {
                Point3d p = transform(spline.GetFitPointAt(i));
                spline.SetFitPointAt(i, p);
            }
            if (spline.NumFitPoints > 0) return;
            for (int i = 0; i < spline.NumControlPoints; i++)
            {
                Point3d p = transform(spline.GetControlPointAt(i));
                spline.SetControlPointAt(i, p);
            }
        }

        /// <summary>
        /// Every overload passes its points through here, so all shapes use the same Source and
        /// Target pair.
        /// </summary>
        private Point3d transform(Point3d px)
        {
            return ZWPointConverter.Convert(px, Source, Target);
        }


    }
}
