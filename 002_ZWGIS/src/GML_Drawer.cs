/*
 * Base for drawers that turn the GML geometry of one feature node into drawing entities. Draw
 * selects the nodes matching the subclass's XPath, and the subclass builds each entity and adds it
 * to the current space. finalize then groups the drawn entities and saves the feature XML on the
 * group or on an entity. All database work goes through the transaction passed in, and nothing
 * here commits it.
 */
using System;
using System.Linq;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    public abstract class GML_Drawer
    {
        protected XmlNode node = null;
        internal bool _disableGroup = false;
        /// <summary>
        /// Stays null until joinAsGroup creates a group for two or more drawn entities.
        /// </summary>
        protected ObjectId _group = ObjectId.Null;
        protected Entity _entity = null;
        protected bool _drawInverted = false;
        protected ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;


        /// <summary>
        /// The current space record, opened for write on first use and reused for every later Add.
        /// </summary>
        private BlockTableRecord _space = null;



        internal virtual ObjectIdCollection Drawn { get; set; } = new ObjectIdCollection();

        internal GML_Drawer(XmlNode node, bool drawInverted, ZwSoft.ZwCAD.DatabaseServices.Transaction tr)
        {
            this.node = node;
            _tr = tr;
            _drawInverted = drawInverted;
        }

        protected abstract string XPath();

        protected abstract void Draw(XmlNode data);

        internal virtual void Draw()
        {
            XmlNodeList nodes = node.SelectNodes(this.XPath(), this.NameSpaceManager);
            // When nothing matches, finalize is skipped, so no group is made and no data is saved.
            if (nodes.Count == 0)
                return;
            foreach (var item in nodes)
            {
                this.Draw(item as XmlNode);
            }
            finalize();
        }

        internal virtual void finalize()
        {
            // Grouping runs first so that DataLocation, read by dataStore, already points at the
            // new group.
            joinAsGroup();
            dataStore?.Save(node);
        }

        protected virtual ObjectId DataLocation
        {
            // Chooses where the XML goes: the group if one exists, nothing if nothing was drawn,
            // else the entity last set in _entity, else the first drawn id.
            get
            {
                if (this._group.IsValid)
                    return this._group;
                if (Drawn.Count == 0)
                    return ObjectId.Null;
                if (_entity != null)
                    return _entity.ObjectId;
                return Drawn[0];
            }
        }

        public GMLDataStore dataStore
        {
            get
            {
                if (DataLocation.IsNull)
                    return null;
                // A new store is built on each read, and the target object is opened for write.
                return new GMLXRecordDataStore(_tr.GetObject(DataLocation, OpenMode.ForWrite), _tr);
            }
        }

        BlockTableRecord space
        {
            get
            {
                if (_space == null)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    _space = _tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                }
                return _space;
            }
        }

        internal virtual void Add()
        {
            if (_entity == null)
                throw new NotInitializedYetException();
            // Gives the new entity the database's current layer, color and other defaults before
            // it is appended.
            _entity.SetDatabaseDefaults();
            space.AppendEntity(_entity);
            _tr.AddNewlyCreatedDBObject(_entity, true);
            // The id is recorded only after the entity joins the database, because a new entity
            // has no valid id before that.
            Drawn.Add(_entity.ObjectId);
        }

        internal System.Xml.XmlNamespaceManager NameSpaceManager
        {
            get
            {
                // Built again from the node on every read.
                return global::GML.XML_NamespacesReader.NameSpaces(node);
            }
        }

        protected NetTopologySuite.Geometries.Geometry Geometry(XmlNode gmlNode)
        {
            var reader = new NetTopologySuite.IO.GML2.GMLReader();
            return reader.Read(gmlNode.OuterXml);
        }

        protected virtual void joinAsGroup()
        {
            // A single entity or none needs no group; _disableGroup also stops grouping, which
            // leaves the data on an entity.
            if (Drawn.Count <= 1)
                return;
            if (_disableGroup)
                return;
            GroupCreator.Join(Drawn, this._tr, out this._group);
        }

    }
}
