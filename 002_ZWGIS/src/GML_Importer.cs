using GML;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    /// <summary>
    /// gml file importer and featured drawer
    /// </summary>
    public class GML_Importer
    {
        /// <summary>
        /// When true, every drawn coordinate takes the source Y as drawing X and the source X as
        /// drawing Y.
        /// </summary>
        public bool Inverted;
        private readonly GMLReader reader = new GMLReader("");
        private Transaction _tr = null;

        public List<GML_Drawer> Drawers { get; set; } = new List<GML_Drawer>();
        /// <summary>
        /// Defaults to swapped axes with an empty path; the path must be set before Evaluate reads
        /// the file.
        /// </summary>
        public GML_Importer(bool inverted = true):this("",inverted)
        {
        }


        public GML_Importer(string path,bool inverted)
        {
            reader.Path = path;
            Inverted = inverted;
        }

        /// <summary>
        /// Path of the gml file to import
        /// </summary>
        public string Path
        {
            set
            {
                reader.Path = value;
            }
        }

        /// <summary>
        /// Reads the gml file with features
        /// </summary>
        public void Read()
        {
            reader.Read();
        }

        /// <summary>
        /// Id collection of features drawn in zw
        /// </summary>
        public ObjectIdCollection Drawn
        {
            get
            {
                ObjectIdCollection ids = new ObjectIdCollection();
                // Each drawer adds the ids it drew, so a drawer that drew nothing adds none.
                Drawers.ForEach(n => ids.Add(n.Drawn));
                return ids;
            }
        }

        /// <summary>
        /// Features nodes of gml file
        /// </summary>
        public XmlNodeList Features
        {
            get
            {
                return reader.Features;
            }
        }

        /// <summary>
        /// Namespaces used in the gml file
        /// </summary>
        public XmlNamespaceManager Namespaces
        {
            get
            {
                return reader.Namespaces;
            }
        }

        /// <summary>
        /// Zw transaction used in drawing process
        /// </summary>
        private Transaction tr
        {
            get
            {
                // Created lazily on first use and kept until Evaluate ends, so every store and
                // drawer shares one transaction and it is committed once.
                if(_tr == null)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    _tr = db.TransactionManager.StartTransaction();
                }
                return _tr;
            }
        }
        /// <summary>
        /// Process features drawing
        /// </summary>
        protected void DrawFeatures()
        {
            // The factory receives the reader's namespaces, so Read must have run before this
            // point or the XPath prefixes will not resolve.
            GML_DrawersFactory factory = new GML_DrawersFactory(reader.Namespaces, tr);
            foreach (XmlNode node in Features)
            {
                // Every feature node yields a drawer, and all drawers are created before any of
                // them draws.
                Drawers.Add(factory.Create(node,Inverted));
            }
            Drawers.ForEach(n => n.Draw());
        }

        /// <summary>
        /// Process gml file reading, data store and results drawing 
        /// </summary>
        public void Evaluate()
        {
            try
            {
                Read();
                // Reports the number of features read before anything is stored or drawn.
                ZWPrinter.Print($"{ZWGis_Text.Get("IDS_GML_Import_ReadNumber")}: {reader.Features.Count}.");
                // Namespaces and schemas are saved before the features are drawn, so they are
                // recorded even if drawing fails.
                importNameSpaces();
                importSchemas();
                importFeatures();
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print("Failed to import !!!" + ex.Message);
            }
            finally
            {
                // Commits even after a failure, so anything stored or drawn before the exception
                // stays in the drawing; the next Evaluate starts a new transaction.
                tr.Commit();
                _tr.Dispose();
                _tr = null;
            }
        }

        private void importNameSpaces()
        {
            new GML_ZWNamespaceStore(tr).Save(reader.Namespaces);
        }

        private void importSchemas()
        {
            new GML_ZWSchemasStore(tr).Save(reader.Schemas);
        }

        private void importFeatures()
        {
            DrawFeatures();
            ZWPrinter.Print($"{ZWGis_Text.Get("IDS_GML_Import_DrawnNumber")}: {Drawn.Count}.");
        }
    }
}
