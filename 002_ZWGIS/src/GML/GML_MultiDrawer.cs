/*
 * Draws GML multi-geometries through a list of child drawers, and picks out drawing entities that
 * carry GML data. GML_MultiSurface makes a GML_Polygon drawer for each polygon under its node.
 * GML_MultiDrawer.Draw then runs every child with grouping disabled and calls finalize once, and
 * Drawn gathers the children's results. Gml_Selector keeps only the object ids that
 * GML_Entity_Reader reports as GML.
 */
using System.Xml;
using System.Collections.Generic;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
using NetTopologySuite.Geometries;

namespace ZWGIS.GML
{   
    #region drawers  
    class GML_MultiDrawer : GML_Drawer
    {
        /// <summary>
        /// Child drawers, filled by Add or by GML_MultiSurface.Draw(XmlNode) and read by Draw and
        /// Drawn.
        /// </summary>
        internal List<GML_Drawer> _drawers = new List<GML_Drawer>();

        internal GML_MultiDrawer(XmlNode node, bool inverted, Transaction tr) : base(node, inverted, tr) { }
        
        internal void Add(GML_Drawer drawer)
        {
            _drawers.Add(drawer);
        }

        internal override void Draw()
        {
            // Children draw in list order, and finalize runs once after the last one; an empty
            // list still reaches finalize.
            _drawers.ForEach(n => { n._disableGroup = true; n.Draw(); });
            finalize();
        }

        /// <summary>
        /// The member curves.
        /// </summary>
        protected override string XPath()
        {
            return GML_Curve.xPath;
        }

        protected override void Draw(XmlNode data)
        {
        }

        internal override ObjectIdCollection Drawn
        {
            get
            {
                ObjectIdCollection result = new ObjectIdCollection();
                // Builds a new collection on each read, merging every child's Drawn into it.
                _drawers.ForEach(n => result.Add(n.Drawn));
                return result;
            }
        }

    }

    class GML_MultiSurface : GML_MultiDrawer
    {
        internal GML_MultiSurface(XmlNode node, bool inverted, Transaction tr) : base(node, inverted, tr) { }

        internal static string xPath => "descendant::gml:MultiSurface";
        internal static string xItemsPath => GML_Polygon.xPath;

        protected override string XPath()
        {
            return xPath;
        }

        protected override void Draw(XmlNode data)
        {
            try
            {
                // Polygons are searched under the node given at construction, not under data, and
                // each match's parent node is handed to GML_Polygon.
                XmlNodeList children = node.SelectNodes(xItemsPath, NameSpaceManager);
                // With no polygons it returns before base.Draw, so finalize is not called.
                if (children.Count == 0)
                    return;
                foreach (XmlNode n in children)
                {
                    GML_Polygon d = new GML_Polygon(n.ParentNode, _drawInverted, _tr);
                    _drawers.Add(d);
                }
                base.Draw();
            }
            catch (System.Exception ex)
            {
                // An exception only prints its message; drawers added before it stay in _drawers.
                ZWPrinter.Print(ex.Message);
            }
        }

    }
    #endregion

    class Gml_Selector : IFilterable
    {

        ObjectIdCollection _all;
        Transaction _tr;

        public Gml_Selector(ObjectIdCollection items, Transaction tr)
        {
            _all = items;
            _tr = tr;
        }

        public ObjectIdCollection Filter()
        {
            // A null input gives null, not an empty collection; ids that fail isGmlEntity are
            // dropped.
            if (_all == null) return null;
            ObjectIdCollection result = new ObjectIdCollection();
            foreach (ObjectId id in _all)
                if (isGmlEntity(id))
                    result.Add(id);

            return result;
        }

        private bool isGmlEntity(ObjectId id) => new GML_Entity_Reader(id, _tr).IsGml();
    }
}
