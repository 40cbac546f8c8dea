/*
 * Selects the objects that touch a slightly enlarged outline of one shape. The item's geometry is
 * buffered by a thousandth of its envelope diagonal. The buffer's vertices form a crossing polygon
 * for a selection, and any hits become the editor's current selection.
 */
using System;
using System.Linq;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;

using NetTopologySuite.Geometries;

namespace ZWGIS
{
    public class Shp_SelectorByArea
    {
        private ObjectId Item;
        public ObjectIdCollection ToSelect { get; private set; }

        public Shp_SelectorByArea(ObjectId item)
        {
            Item = item;
        }

        public void Evaluate()
        {
            var db =Application.DocumentManager.MdiActiveDocument.Database ;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                var geometry = ShpEntityFactory.Create(Item, tr).feature;
                var env = geometry.Envelope;
                // Coordinates 0 and 2 are opposite corners of a rectangular envelope. For example,
                // corners (0,0) and (100,100) give a diagonal of 141.42 and a buffer distance of
                // about 0.141.
                var distance = env.Coordinates[0].Distance(env.Coordinates[2]) * 0.001;
                var buffer = geometry.Buffer(distance);

                var sel = SSGet.ByCrossingPoligon(Coordinates(buffer));
                // When nothing is found ToSelect stays null and the current selection is left
                // unchanged.
                if (null == sel) { tr.Commit(); return; }

                ToSelect = sel;
                tr.Commit();
                // The selection is set after the commit, once the transaction has ended.
                SSGet.SetSelected(ToSelect);
            }
        }

        internal Point3dCollection Coordinates(Geometry geometry)
        {
            var result = new Point3dCollection();
            geometry.Coordinates.ToList().ForEach(px => {
                result.Add(new Point3d(px.X, px.Y, 0));
            });
            return result;
        }



    }
}
