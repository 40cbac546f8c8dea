/*
 * Same descriptor as ShpPropertyDescriptor, but always listed under the General category; the view
 * uses it for the item count.
 */
using System;

namespace ZWGIS
{
    class ShpGeneralPropertyDescriptor : ShpPropertyDescriptor
    {
        internal ShpGeneralPropertyDescriptor(ref ShpProperty myProperty, Attribute[] attrs) : base(ref myProperty, attrs)
        {
        }

        public override string Category
        {
            get { return "General"; }
        }
    }
}
