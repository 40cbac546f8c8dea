using GML;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Gives the GML document builder namespace and schema stores bound to the transaction passed
    /// in; each property read creates a new store object.
    /// </summary>
    public class GML_DocZWBuilder : GMLDocBuilder
    {
        Transaction _tr;

        public GML_DocZWBuilder( Transaction tr)
        {
            _tr = tr;
        }

        protected override GML_NamespaceStore NameSpaceStore
        {
            get { return new GML_ZWNamespaceStore(_tr); }
        }

        protected override GML_SchemasStore SchemasStore
        {
            get
            {
                return new GML_ZWSchemasStore(_tr);
            }
        }

    }
}
