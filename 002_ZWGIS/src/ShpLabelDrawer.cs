/*
 * Draws MText labels for one GIS entity and groups them with it. Draw picks a location, reads the
 * selected attribute as text, builds the MText from the label options, appends it to Space in the
 * given transaction and records its id. joinAsGroup then groups the entity with every label this
 * drawer drew. Subclasses change where labels go and how many are drawn, and Space must be set
 * before Draw, as ShpLabeler does.
 */
using System;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    class ShpLabelDrawer
    {
        protected ShpEntity _item;
        protected Transaction _tr;
        protected GIS.Label_options _opts;
        /// <summary>
        /// Ids of the labels drawn by this instance; all of them join the entity's group.
        /// </summary>
        ObjectIdCollection Drawn = new ObjectIdCollection();

        /// <summary>
        /// must be set before Draw call
        /// </summary>
        public BlockTableRecord Space;

        public ShpLabelDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts)
        {
            _item = item;
            _tr = tr;
            _opts = opts;
            this.Space = null;
        }

        /// <summary>
        /// Label the entity
        /// </summary>
        internal virtual void Draw()
        {
            Draw(Location());
            // Grouping runs after drawing, so when no text was drawn the group holds only the
            // entity.
            joinAsGroup();
        }

        internal void joinAsGroup()
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.Add(_item.Id);
            ids.Add(Drawn);
            joinAsGroup(ids);
        }
         
        internal void Draw(Point3d px)
        {
            object text = Contents(_item);
            // A null or empty attribute text draws nothing.
            if(text == null) return;
            string cnts = Convert.ToString(text);
            if (string.IsNullOrEmpty(cnts)) return;

            MText mt = new MText();
            mt.SetDatabaseDefaults();
            mt.TextStyleId = Style;
            mt.Location = px;
            // The attachment option is cast straight to the MText enum, so its numbering must
            // match AttachmentPoint.
            mt.Attachment = (AttachmentPoint)_opts.Attachment;
            mt.Contents = cnts;
            mt.TextHeight = TextHeight;
            mt.Rotation = Rotation(px);
            // The wipeout option turns on a background fill behind the text.
            if (_opts.Wipeout)
                mt.BackgroundFill = true;
            Entity ent = _tr.GetObject(_item.Id, OpenMode.ForRead) as Entity;
            // The label is placed on the labelled entity's layer.
            mt.Layer = ent.Layer;
            Space.AppendEntity(mt);
            _tr.AddNewlyCreatedDBObject(mt, true);
            Drawn.Add(mt.ObjectId);
        }

        public object Contents(ShpEntity gEnt)
        {
            return gEnt.Value(_opts.SelectedAttribute);
        }

        public double TextHeight
        {
            get
            {
                return _opts.TextHeight;
            }
        }

        public virtual double Rotation(Point3d px)
        {
            // Parallel labels take the negated tangent angle of the polyline at the label point.
            if (_opts.Linear.LabelParalell)
                return -(_item as ShpPolyLine).TangentAngleAt(px);
            return 0.0d;
        }
        
        private void joinAsGroup(ObjectIdCollection toGroup)
        {
            GroupCreator.Join(toGroup, _tr);
        }

        protected virtual Point3d Location()
        {
            // Polylines use the configured start, middle or end point, and any other position
            // value falls through to the end; other entities use their Centroid override.
            if (_item is ShpPolyLine)
            {
                ShpPolyLine p = _item as ShpPolyLine;
                if (_opts.Linear.Position == GIS.Linear_Label_options.LinearLabelPosition.Middle)
                    return p.MidPoint;
                else if (_opts.Linear.Position == GIS.Linear_Label_options.LinearLabelPosition.Start)
                    return p.Start;
                else
                    return p.End;
            }
            return _item.Centroid();
        }
        
        public ObjectId Style
        {
            get
            {
                // The text style is looked up, or created, by name on each access.
                return TextStyles.GetOrCreate(_opts.StyleName, _tr);
            }
        }
    }
}
