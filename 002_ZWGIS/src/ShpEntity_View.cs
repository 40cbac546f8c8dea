/*
 * Presents the attributes of a group of GIS entities in a Properties window through
 * ICustomTypeDescriptor. GetProperties with attributes builds descriptors on demand: first a
 * read-only count in the General category, then one editable entry per attribute from the group's
 * merged data, each categorized under the table label. The other interface members hand off to
 * TypeDescriptor for this object. The CollectionBase list of ShpProperty is kept apart from those
 * generated descriptors.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;      // needed for Forms.Controls in Properties window
using System.Reflection;

namespace ZWGIS
{
    public class ShpEntity_View : CollectionBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// Source of the item count, merged attribute data and table names shown in the grid.
        /// </summary>
        ShpEntitiesByTableName _gisEntities;
        
        public ShpEntity_View(ShpEntitiesByTableName items)
        {
            _gisEntities = items;
        }
        
        public void Add(ShpProperty Value)
        {
            List.Add(Value);
        }

        public void Remove(string Name)
        {
            // Only the first property with the given name is removed, and the return leaves the
            // loop before the enumerator sees the changed list.
            foreach (ShpProperty ap in List)
            {
                if (ap.Name == Name)
                {
                    List.Remove(ap);
                    return;
                }
            }
        }

        public ShpProperty this[int index]
        {
            get { return (ShpProperty)List[index]; }
            set { List[index] = value; }
        }

        #region ICustomTypeDescriptor interface definitions
        // Most of the methods in this interface are merely passed through to 
        // the TypeDescriptor object, which will do the "real" work using 
        // reflection.

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // create a PropertyDescriptor for each attribute and add it
            if(_gisEntities== null) return null;
            // A null or empty group shows no properties at all, not even the count.
            if(_gisEntities.Count== 0) return null;

            Dictionary<string,object> data = _gisEntities.Data;
            // Slot 0 holds the count, so attribute descriptors start at index delta; three
            // attributes give an array of four.
            int delta = 1;
            PropertyDescriptor[] dynamicDescs=
                new PropertyDescriptor[data.Count + delta];

            ShpProperty tb = new ShpProperty(ZWGis_Text.Get("IDS_Count"), _gisEntities.AllItemsCount, true);
            dynamicDescs[0] =
                new ShpGeneralPropertyDescriptor(ref tb, attributes);
            int i = 0;
            foreach (var pair in data)
            {
                // Values are passed as text, so the descriptor's PropertyType is string for every
                // attribute.
                ShpProperty myProperty = new ShpProperty(pair.Key, pair.Value.ToString(), false);
                // The table label is rebuilt for each attribute and comes out the same every time.
                myProperty.Table = tableName();
                dynamicDescs[i + delta] =
                          new ShpPropertyDescriptor(ref myProperty, attributes);

                i++;
            }

            // return the property set that was requested
            return new PropertyDescriptorCollection(dynamicDescs);
        }
        /// <summary>
        /// prepares the name of the attribute table the item belongs to
        /// </summary>
        /// <returns></returns>
        private string tableName()
        {
            // A null list gives an empty label; one table shows its name, several show the
            // localized "varies" text, and none leaves only the label and colon.
            List<string> ts = _gisEntities.TablesNames;
            if(ts == null) return "";
            string _out = ZWGis_Text.Get("IDS_Table_Category_Label") + ":";
            if (ts.Count == 1) _out += ts[0];
            else if (ts.Count > 1) _out += ZWGis_Text.Get("IDS_Varies");
            return _out;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Each descriptor keeps its own ShpProperty, and this view is reported as the owner of all
        /// of them.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

    }
}
