/*
 * Stores the drawing's coordinate reference system as an EPSG authority code in extended data on
 * the model space record, and rebuilds a DotSpatial projection from that code on read. Both
 * accessors of CRS find the record through ID, which looks it up in the active document on each
 * call, so the value follows whichever drawing is current.
 */
using DotSpatial.Projections;
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWGIS
{
    public class ActiveCRS
    {
        public static ProjectionInfo CRS
        {
            set
            {
                // A null projection returns early and leaves any stored code unchanged rather than
                // clearing it.
                if (value == null)
                    return;
                ResultBuffer buf = new ResultBuffer();
                buf.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _LABEL));
                int code = value.AuthorityCode;
                buf.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, code));
                XData.Save(ID, buf, _LABEL);
            }
            get
            {
                ResultBuffer b = XData.Get(ID, _LABEL);
                if (b == null)
                    return null;
                ResultBufferEnumerator bi = b.GetEnumerator();
                // The first entry is the application name written by the setter. Skipping it
                // leaves the code, and a buffer holding only the name yields null.
                bi.MoveNext();
                if (!bi.MoveNext())
                    return null;
                return ProjectionInfo.FromEpsgCode(Convert.ToInt32(bi.Current.Value));
            }
        }

        public static ObjectId ID
        {
            get
            {
                Document acDoc = Application.DocumentManager.MdiActiveDocument;
                Database acCurDb = acDoc.Database;
                Editor acDocEd = acDoc.Editor;
                ObjectId ID = new ObjectId();
                // Start a transaction
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table for read
                    using (BlockTable acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId,
                                                    OpenMode.ForRead) as BlockTable)
                    {
                        using (BlockTableRecord btr = acTrans.GetObject(
                            acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForRead)
                                                        as BlockTableRecord)
                        {
                            // Only the ObjectId leaves the transaction; the record itself is
                            // disposed when the using blocks end.
                            ID = btr.ObjectId;
                        }
                    }
                }
                return ID;
            }
        }

        /// <summary>
        /// Registered application name that both tags the buffer and keys the lookup.
        /// </summary>
        private static string _LABEL = "ZWGis_Projection";
    }
}
