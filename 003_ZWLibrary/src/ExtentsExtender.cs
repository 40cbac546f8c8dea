/*
 * Extension methods for bounding boxes: the union of the geometric extents of a set of entities,
 * the width, height and size of 2D and 3D extents, and conversions between ZWCAD extents and
 * Library.BBox. Only GeometricExtents touches the database, in its own transaction on the active
 * document. The rest work only on the values passed in. Every conversion to 2D or to BBox drops Z.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary {
    public static class ExtentsExtender {
        public static Extents3d GeometricExtents(this ObjectIdCollection ids) {
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            try {
                using ( Transaction tr = ed.Document.TransactionManager.StartTransaction() ) {
                    // A default Extents3d sits at the origin, so it marks "nothing added yet".
                    Extents3d extunion = new Extents3d();
                    foreach ( ObjectId blkId in ids ) {
                        // The direct cast throws for non-entity ids. The catch below then prints
                        // the error and returns the default extents.
                        Entity ent = (Entity)tr.GetObject( blkId, OpenMode.ForRead );
                        if ( ent != null ) {
                            Extents3d ext = ent.GeometricExtents;
                            Extents3d empty = new Extents3d();
                            // If the first entity's extents were unioned with the default value,
                            // the origin would be pulled in. For example, one box (10,10)-(20,20)
                            // would become (0,0)-(20,20), so the first box replaces the default
                            // instead.
                            if ( extunion.IsEqualTo( empty ) ) { extunion = ext; } else {
                                extunion.AddExtents( ext );
                            }
                        }
                    }
                    tr.Commit();
                    return extunion;
                }
            } catch ( System.Exception ex ) {
                ZWPrinter.Print( ex );
            }
            // Reached only after an exception. An empty ids collection returns the default extents
            // from inside the try instead.
            return new Extents3d();
        }
        /// <summary>
        /// Extents3d is a struct, so it is taken by reference and the caller's value grows.
        /// </summary>
        public static void AddPoint(this ref Extents3d ext, Point2d px) { ext.AddPoint( new Point3d( px.X, px.Y, 0 ) ); }

        /// <summary>
        /// For example, MinPoint (2,3) and MaxPoint (7,5) give a width of 5 and a height of 2.
        /// </summary>
        public static double Width(this Extents3d ext) => ext.MaxPoint.X - ext.MinPoint.X;
        public static double Height(this Extents3d ext) => ext.MaxPoint.Y - ext.MinPoint.Y;

        public static double Width(this Extents2d ext) => ext.MaxPoint.X - ext.MinPoint.X;
        public static double Height(this Extents2d ext) => ext.MaxPoint.Y - ext.MinPoint.Y;
        /// <summary>
        /// The Z values of both corners are discarded.
        /// </summary>
        public static Extents2d To2d(this Extents3d ext) => new Extents2d( ext.MinPoint.X, ext.MinPoint.Y, ext.MaxPoint.X, ext.MaxPoint.Y );

        public static Vector2d Size(this Extents2d ext) => ext.MaxPoint - ext.MinPoint;
        /// <summary>
        /// The vector's X and Y equal Width and Height. In 3D, Z carries the depth.
        /// </summary>
        public static Vector3d Size(this Extents3d ext) => ext.MaxPoint - ext.MinPoint;

        public static Extents3d ToExtents(this Library.BBox area) {
            // Default extents hold the origin, so the box starts at its first corner.
            Extents3d ext = new Extents3d(new Point3d(area.Min.X, area.Min.Y, 0), new Point3d(area.Min.X, area.Min.Y, 0));
            // Starting from the Min corner alone, adding Max makes exactly the box between the two
            // corners, with Z fixed at 0.
            ext.AddPoint(new Point3d(area.Max.X, area.Max.Y, 0));
            return ext;
        }
        /// <summary>
        /// Both corners are passed to BBox.Add, and Z is dropped.
        /// </summary>
        public static Library.BBox ToBBox(this Extents2d area) {
            Library.BBox bbox = new Library.BBox();
            bbox.Add(new Library.Point(area.MinPoint.X, area.MinPoint.Y));
            bbox.Add(new Library.Point(area.MaxPoint.X, area.MaxPoint.Y));
            return bbox;
        }
        public static Library.BBox ToBBox(this Extents3d area) {
            Library.BBox bbox = new Library.BBox();
            bbox.Add(new Library.Point(area.MinPoint.X, area.MinPoint.Y));
            bbox.Add(new Library.Point(area.MaxPoint.X, area.MaxPoint.Y));
            return bbox;
        }
    }
}
