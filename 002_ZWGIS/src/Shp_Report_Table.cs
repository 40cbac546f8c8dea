/*
 * Builds a drawing table from the attributes of a set of objects. ShpEntities turns the ids into a
 * data table, which is inserted under a header cell at the origin in the database's current table
 * style. The result is then scaled about the origin.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;

namespace ZWGIS
{
    public class Shp_Report_Table
    {

        private ObjectIdCollection _items;

        public Shp_Report_Table(ObjectIdCollection items)
        {

            _items = items;
        }

        public string Header { get; set; }

        /// <summary>
        /// Must be set before Draw, because both ShpEntities and Insert read objects through it.
        /// </summary>
        public Transaction Tr { get; set; } 
        public Table Table { get; set; }

        public ErrorStatus Draw(double scale)
        {

            // With no items the call returns before Table is created.
            if (_items == null) return ErrorStatus.InvalidInput;

            Table = new Table();
            Table.SetDatabaseDefaults();
            var db = HostApplicationServices.WorkingDatabase;
            Table.TableStyle = db.Tablestyle;
            Table.Position = Point3d.Origin;
            var entities = new ShpEntities(_items, Tr);
            var table = entities.Table ;

            Table.Cells[0, 0].Value = Header;

            ErrorStatus res = Table.Insert(table, Tr, ZWGis_Text.Get("IDS_Table_ProgressMessage"));
            // Insert may change the top-left cell, so the header is written again after it.
            Table.Cells[0, 0].Value = Header;

            // On failure Table still holds the unscaled, partly filled table.
            if (res != ErrorStatus.OK) return res;
            Table.TransformBy(Matrix3d.Scaling(scale, Point3d.Origin));
            return ErrorStatus.OK;

        }


    }
}
