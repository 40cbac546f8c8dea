/*
 * Inserts a raster image file into model space. It reuses or creates an image definition keyed by
 * the file's base name. Insert stores the caller's transaction in _tr before calling Def, and Def
 * uses that stored transaction. Calling Def on its own, before any Insert, would find _tr unset.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using System.IO;

namespace ZWLibrary
{
    public class Raster
    {
        string _path;
        /// <summary>
        /// Set only by Insert and then read by Def, so the two share the caller's transaction.
        /// </summary>
        Transaction _tr;
        public Raster(string path)
        {
            _path = path;
        }

        public RasterImageDef Def()
        {
            // The key drops the folder and extension: an image file named site.png gets the key
            // "site". Two files with the same base name in different folders share whichever
            // definition was stored first.
            var key = Path.GetFileNameWithoutExtension(_path);
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            var gid = RasterImageDef.GetImageDictionary(db);
            ObjectId id;
            // The drawing's image dictionary is created on first use, so the lookup below always
            // has a dictionary to read.
            if (gid.IsNull)
            {
                gid = RasterImageDef.CreateImageDictionary(db);
            }
            DBDictionary dic = _tr.GetObject(gid, OpenMode.ForRead) as DBDictionary;
            // An existing definition is reused and opened ForWrite; its source file is left as it
            // is.
            if (dic.Contains(key))
            {
                id = dic.GetAt(key);
                return _tr.GetObject(id, OpenMode.ForWrite) as RasterImageDef;
            }
            { 
                RasterImageDef def = new RasterImageDef();
                def.SourceFileName = _path;
                // Load reads the image file before the definition is stored in the dictionary.
                def.Load();
                dic.UpgradeOpen();
                id = dic.SetAt(key, def);
                _tr.AddNewlyCreatedDBObject(def, true);
                return def;
            }
        }
        /// <summary>
        /// The extents are turned into a width and height vector by Size, and the call is then
        /// forwarded to the vector overload.
        /// </summary>
        public RasterImage Insert(Point2d px, Extents2d size, Transaction tr) => Insert(px, size.Size(), tr);
        public RasterImage Insert(Point2d px, Vector2d size,Transaction tr)
        {
            _tr = tr;
            var rid = Def();
            RasterImage image = new RasterImage();
            image.ImageDefId = rid.ObjectId;
            // The axis lengths set the image size. A size of (200, 100) gives an image 200 units
            // wide along X and 100 units high along Y.
            var v1 = new Vector3d(size.X, 0, 0);
            var v2 = new Vector3d(0, size.Y, 0);

            var db = Application.DocumentManager.MdiActiveDocument.Database;
            var btr = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            var bms = tr.GetObject(btr[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
            // The image is oriented at the origin first and then moved by px below. For example,
            // px (10, 5) puts its corner at (10, 5, 0).
            var cs = new CoordinateSystem3d(Point3d.Origin, v1, v2);
            image.Orientation = cs;
            
            image.ImageTransparency = true;
            image.ShowImage = true;
            image.TransformBy(Matrix3d.Displacement(px.As3D().GetAsVector()));

            bms.AppendEntity(image);
            tr.AddNewlyCreatedDBObject(image, true);
            // The image is appended and registered before it is linked to its definition.
            RasterImage.EnableReactors(true);
            image.AssociateRasterDef(rid);
            return image;
        }

        
    }
}
