/*
 * Holds one name and value shown in the Properties window, with a read-only flag and an optional
 * table label used as its category. The value can be replaced, while the name and the flag are
 * fixed at construction.
 */
using System;

using System.ComponentModel;      // needed for Forms.Controls in Properties window

namespace ZWGIS
{
                                        // refers properties in GIS file
    public class ShpProperty {

        private bool bReadOnly;
        private object objValue;
        private string sName = String.Empty;
        /// <summary>
        /// Set by ShpEntity_View to the table label; null makes the descriptor fall back to the
        /// GIS_Data category.
        /// </summary>
        internal string Table;

        public ShpProperty (string sName, object value, bool bReadOnly) {
            this.sName = sName;
            objValue = value;
            this.bReadOnly = bReadOnly;
        }

        public bool ReadOnly {
            get { return bReadOnly; }
        }

        public string Name {
            get { return sName; }
        }

        public object Value {
            get { return objValue; }
            set { objValue = value; }
        }
    }

}
