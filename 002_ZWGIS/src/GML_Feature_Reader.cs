/*
 * Redirects reads to the object's group. An object in no group is read itself, and one in exactly
 * one group is read through that group. One in more groups throws an exception whose message is
 * AmbiguousInput, which the base reader's methods catch and print.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS
{
    class GML_Feature_Reader: GML_Entity_Reader
    {
        public GML_Feature_Reader(ObjectId objectId, ZwSoft.ZwCAD.DatabaseServices.Transaction tr) : base(objectId, tr)
        {
        }

        public override ObjectId id
        {
            get
            {
                ObjectIdCollection ids = GroupReader.GetGroups(base.id, _tr);
                if (ids.Count == 0)
                    return base.id;
                else
                {
                    if (ids.Count == 1)
                    {
                        return ids[0];
                    }
                    else
                        throw new Exception(ZwSoft.ZwCAD.Runtime.ErrorStatus.AmbiguousInput.ToString());
                }
            }
        }
    }
}
