/*
 * Drawer that never creates an entity: both Draw overloads are empty, and it is built without a
 * transaction.
 */
using System.Xml;

namespace ZWGIS
{
    class GML_NullDrawer : GML_Drawer
    {
        internal GML_NullDrawer(XmlNode node) : 
            base(node,true,null)
        {
        }

        internal override void Draw()
        {
        }

        protected override void Draw(XmlNode data)
        {
        }

        protected override string XPath()
        {
            return "";
        }
    }
}
