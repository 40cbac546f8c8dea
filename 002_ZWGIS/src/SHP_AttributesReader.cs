/*
 * Collects the distinct attribute names carried by a set of drawing objects. The Attributes getter
 * opens one transaction on the active document's database and builds each object through
 * ShpEntityFactory. It merges their name lists in first-seen order and skips objects that have no
 * list. Any exception is printed and null is returned instead of a partial list.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    public class SHP_AttributesReader
    {
        ObjectIdCollection items;

        public SHP_AttributesReader(ObjectIdCollection items)
        {
            this.items = items;
        }

        public List<string> Attributes
        {
            get
            {
                try
                {
                    
                    // --- initialize list
                    List<string> list = new List<string>();

                    var manager = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
                    using (var tr = manager.StartTransaction())
                    {
                        // --- iterate items
                        foreach (var id in items)
                        {
                            // --- mark existing attributes
                            var item = ShpEntityFactory.Create((ObjectId)id,tr);
                            List<string> names = item.Attributes;
                            if (names != null)
                            {
                                foreach (var name in names)
                                {
                                    // The linear check keeps first-seen order, so names [A, B]
                                    // followed by [B, C] give [A, B, C].
                                    if (!list.Contains(name)) list.Add(name);
                                }
                            }
                        }
                    }

                    // --- return list
                    return list;
                }
                catch (System.Exception e)
                {
                    ZWLibrary.ZWPrinter.Print(e);
                }

                // --- return nothing
                return null;
            }
        }
    }
}
