/*
 * Adapts a ShpProperty to PropertyDescriptor so a property grid can show and edit it. Name,
 * description, category, read-only state and type all come from the wrapped property. SetValue
 * changes only that property object, not the entity's xdata.
 */
using System;

using System.ComponentModel;      // needed for Forms.Controls in Properties window

namespace ZWGIS
{
    // Describes a single GIS attribute for the Properties window.
    class ShpPropertyDescriptor : PropertyDescriptor
    {
        private ShpProperty m_Property;

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        /// <summary>
        /// The component is ignored; each descriptor carries its own value.
        /// </summary>
        public override object GetValue(object component)
        {
            return m_Property.Value;
        }

        public override string Description
        {
            get { return m_Property.Name; }
        }

        public override string Category
        {
            get { if(m_Property.Table == null)
                    return "GIS_Data";
                return m_Property.Table; }
        }

        public override string DisplayName
        {
            get { return m_Property.Name; }
        }

        public override bool IsReadOnly
        {
            get { return m_Property.ReadOnly; }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Values are never serialized and cannot be reset.
            return false;
        }

        public override void SetValue(object component, object value)
        {
            m_Property.Value = value;
        }

        public override Type PropertyType
        {
            // The type follows the current value's runtime type, which is string for the values
            // ShpEntity_View builds.
            get { return m_Property.Value.GetType(); }
        }

        public ShpPropertyDescriptor (ref ShpProperty myProperty, Attribute[] attrs) : base(myProperty.Name, attrs) {
            m_Property = myProperty;
        }
    }
}
