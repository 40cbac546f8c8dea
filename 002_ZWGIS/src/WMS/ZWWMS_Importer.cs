/*
 * Inserts a downloaded WMS map as a raster image into the active drawing and tags it. A subclass
 * first asks for a boundary curve and then clips the image to it. Evaluate runs the base
 * evaluation and, for a valid map, calls insert. insert places the image at the range's minimum
 * corner, sets Result, and stores a request-based marker on both the image and its definition.
 */
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using static Library.Knowledge;

namespace ZWGIS.WMS
{
    public class ZWWMS_Importer : global::WMS.WMS_Importer
    {
        /// <summary>
        /// Set by insert, and checked for null before the image is tagged or clipped.
        /// </summary>
        protected RasterImage _img;

        public ZWWMS_Importer(global::WMS.WMS_SelectedParams wmsparams, string mapsLocalization) : base(wmsparams, mapsLocalization)
        {

        }

        public ZWWMS_Importer() : base()
        {
        }

        public override void Evaluate()
        {
            base.Evaluate();

            if (!map.IsValidMap())
                return;
            insert();
        }


        private void insert()
        {
            string raster = map.RasterPath;
            if (String.IsNullOrEmpty(raster))
            {
                // An empty raster path ends here with an error status, before any transaction
                // starts.
                Result = Status.Error_raster_not_downloaded;
                return;
            }

            Raster r = new Raster(raster);
            using (Transaction tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                try
                {
                    Library.BBox bbox = _wmsparams.Range;
                    // The image size in drawing units is the width and height divided by
                    // scaleRatio(); for example, 4096 and 2152 with a ratio of 2 give 2048 by
                    // 1076.
                    var w = Width() / scaleRatio();
                    var h = Height() / scaleRatio();
                    Vector2d vec2 = new Vector2d(w, h);
                    // The image is anchored at the range's minimum corner and spans the size
                    // vector from there.
                    _img = r.Insert(new Point2d(bbox.Min.X, bbox.Min.Y), vec2, tr);
                }
                catch (SystemException se)
                {
                    ZWPrinter.NewLine();
                    ZWPrinter.Print(se.Message);
                    ZWPrinter.NewLine();
                    ZWPrinter.Print(raster);
                    ZWPrinter.NewLine();
                    Result = Status.ERROR_inserting;
                }

                // The commit runs even after a caught exception, keeping whatever was added before
                // the failure.
                tr.Commit();
            }
            if (_img == null)
                return;
            // The same request-based marker goes on the image and on its image definition, both
            // under the marker TAG.
            XData.Save(_img.ObjectId, ZWMS.ZWMS_Map_Marker.CreateMarker(Request.ToString()), ZWMS.ZWMS_Map_Marker.TAG);
            XData.Save(_img.ImageDefId, ZWMS.ZWMS_Map_Marker.CreateMarker(Request.ToString()), ZWMS.ZWMS_Map_Marker.TAG);
            Regen.UpdateScreen();
            Result = Status.OK;
        }
    }

    public class ZWWMS_ImporterInArea : ZWWMS_Importer
    {
        private ObjectId selCurve;
        /// <summary>
        /// Hides the inherited _txts, so the boundary prompts here come from WMS_Text.
        /// </summary>
        protected new Library.ITextProvider _txts { get; } = new global::WMS.WMS_Text();
      
        public override void Evaluate()
        {
            // A cancelled or failed boundary pick returns before the base Evaluate runs.
            if (askForBoundary() != ErrorStatus.OK) return;
            base.Evaluate();
            if (_img == null) return;
            trimTheMap();
        }

        private ErrorStatus trimTheMap()
        {
            using (Transaction tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                if (tr.GetObject(_img.ObjectId, OpenMode.ForWrite) is RasterImage img)
                {
                    // The clip boundary is the selected polyline's vertices in pixel space,
                    // computed by trimCoords in the same transaction.
                    img.SetClipBoundary(ClipBoundaryType.Poly, trimCoords(tr));
                    img.IsClipped = true;
                    tr.Commit();
                }
            return ErrorStatus.OK;
        }


        private Point2dCollection trimCoords(Transaction tr)
        {
            // Inverting PixelToModelTransform gives the model-to-pixel transform, which takes the
            // boundary's vertices into image pixels.
            Matrix3d modelToPixel = (tr.GetObject(_img.ObjectId, OpenMode.ForWrite) as RasterImage).PixelToModelTransform.Inverse();
            Point3dCollection p3c = (tr.GetObject(selCurve, OpenMode.ForRead) as Polyline).Coordinates3d();
            Point2dCollection p2c = new Point2dCollection();
            Plane plane = new Plane();
            foreach (Point3d p3 in p3c)
            {
                // Convert2d on a default Plane keeps X and Y and drops Z.
                Point2d p2 = p3.TransformBy(modelToPixel).Convert2d(plane);
                p2c.Add(p2);
            }
            return p2c;
        }


        private ErrorStatus askForBoundary()
        {
            try
            {
                CurveSelector csel = new CurveSelector(_txts.get("IDS_Area_cmd_askForBoundary_promp"), _txts.get("IDS_Area_cmd_askForBoundary_invalidSelection"));
                ErrorStatus es = csel.Evaluate();
                if (es != ErrorStatus.OK) return es;
                selCurve = csel.Selected;
            }
            catch (SystemException ex)
            {
                ZWPrinter.Print(ex);
                // Evaluate stops on any non-OK status; this value only marks a caught exception.
                return ErrorStatus.DisabledDrawOrder;
            }
            return ErrorStatus.OK;
        }
    }
}
