/*
 * Labels a set of drawing entities inside one transaction using the given options. Run wraps each
 * id through ShpEntityFactory, passes supported ones to Label and commits at the end. An exception
 * is printed and the transaction is disposed without a commit. Label chooses a drawer by entity
 * type and settings, gives it the current space, which is opened for write once per labeler and
 * cached, and draws.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using TransactionManager = ZwSoft.ZwCAD.DatabaseServices.TransactionManager;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWGIS
{
    public class ShpLabeler
    {
        private GIS.Label_options _opts;

        /// <summary>
        /// Set by Run to the open transaction; ActiveSpace and the drawers read it, so Label relies
        /// on it being set.
        /// </summary>
        public Transaction tr;
        BlockTableRecord _space;

        public ShpLabeler(GIS.Label_options opts)
        {
            _opts = opts;
        }

        public ObjectIdCollection Items { get; set; }

        public void Run()
        {
            try
            {
                Database db = HostApplicationServices.WorkingDatabase;
                TransactionManager tm
                    = Application.DocumentManager.MdiActiveDocument.Database
                    .TransactionManager;
                // The using block both stores the transaction in the public field and disposes it
                // at the end, so the field refers to a finished transaction afterwards.
                using (Transaction tr = this.tr =
                    tm.StartTransaction())
                {
                    foreach (ObjectId id in Items)
                    {
                        ShpEntity item
                               = ShpEntityFactory.Create(id, tr);
                        if (item != null) Label(item);
                    }
                    tr.Commit();
                }

            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
            }
        }

        public BlockTableRecord ActiveSpace
        {
            get
            {
                // The first access opens the current space for write in tr and keeps it for later
                // labels.
                if (_space == null)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    _space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                }
                return _space;
            }
            set
            {
                _space = value;
            }
        }

        public void Label(ShpEntity item)
        {
            ShpLabelDrawer lbl_dr;

            // Points and polygons get centroid labels, polylines with multilabeling get repeated
            // labels, and everything else uses the base drawer at its start, middle or end point.
            if (item is ShpPolygon ||
                item is ShpPoint)
            {
                lbl_dr = new ShpLabelCentroidDrawer(
                    item,
                    tr,
                    _opts);
            }
            else if (item is ShpPolyLine && _opts.Linear.Multilabeling)
            {
                lbl_dr = new ShpLabelMultiDrawer(
                   item,
                   tr,
                   _opts);
            }
            else
            {
                lbl_dr = new ShpLabelDrawer(
                    item,
                    tr,
                    _opts);
            }
            lbl_dr.Space = ActiveSpace;
            lbl_dr.Draw();
        }
    }
}
