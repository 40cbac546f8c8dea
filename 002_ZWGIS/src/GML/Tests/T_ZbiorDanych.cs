/*
 * Imports one GML file from disk once, then checks what was drawn, the stored namespaces and an
 * export of the drawing. T_ZbiorDanych_Base keeps a static importer that every derived test
 * shares. The first Initialize that finds no drawers runs the import, and later tests read the
 * same Features, Drawers and Drawn. Each test opens its own transaction in Initialize and commits
 * it in Finalize. All expected counts are fixed numbers tied to that one file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWGIS;
using System.IO;
using System.Reflection;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS.GML.Tests
{
    #region test suite
    public class T_ZbiorDanych : T_TestSuite
    {
        /// <summary>
        /// Adds five test case types to _tests.
        /// </summary>
        public override ErrorStatus Initialize()
        {
            _tests.Add(typeof(T_ZbiorDanych_Multisurfaces));
            _tests.Add(typeof(T_ZbiorDanych_Polygons));
            _tests.Add(typeof(T_ZbiorDanych_Points));
            _tests.Add(typeof(T_ZbiorDanych_SaveNamespaces));
            _tests.Add(typeof(T_ZbiorDanych_Export));
            return ErrorStatus.OK;
        }
    }
    #endregion
    #region test cases
    public class T_ZbiorDanych_SaveNamespaces : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            // Reads the namespaces saved in the drawing through the transaction. Enumerating an
            // XmlNamespaceManager yields prefixes, including those it predefines, so the expected
            // 17 counts them too.
            new GML_ZWNamespaceStore(tr).Read(out XmlNamespaceManager nspm);
            ZWAssert.Equals(nspm.Cast<string>().Count(), 17);
        }
    }
    public class T_ZbiorDanych_Base : T_TestCase
    {
        protected static string Path = @"C:\Szansa\ZWGis\GML\Zbiór danych GML.gml";
        /// <summary>
        /// Static, so one importer is built when the type is first used and is shared by every
        /// derived test class in the process.
        /// </summary>
        static GML_Importer importer = new GML_Importer(Path, true);
        #region properties
        protected XmlNamespaceManager nsMgr { get { return importer.Namespaces; } }
        protected XmlNodeList Features { get { return importer.Features; } }
        protected List<GML_Drawer> Drawers { get { return importer.Drawers; } }
        protected ObjectIdCollection Drawn { get { return importer.Drawn; } }
        #endregion
        public override ErrorStatus Initialize()
        {
            // The import runs only while no drawers exist, so the first test pays for it and the
            // rest reuse its results.
            if(importer.Drawers.Count == 0)
            {
                importer.Evaluate();
            }
            base.startTransaction();
            return ErrorStatus.OK; 
        }
        public override ErrorStatus Finalize()
        {
            // Skips the commit when no transaction is held.
            if (tr != null)
            {
                tr.Commit();
            }
            return ErrorStatus.OK;
        }

    }
    public class T_ZbiorDanych_Curve : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            List<GML_Drawer> curves = new List<GML_Drawer>();
            int expectedDrawnAmount = 295; int expectedCurvesAmount = 5; int expectedCornerPoints = 204;
            foreach (XmlNode member in Features)
            {
                XmlNode node = member.FirstChild;
                // Keeps only features whose first child holds curve geometry and none of the
                // multisurface, polygon, point or multicurve kinds, so mixed features are
                // excluded.
                if (
                    node.SelectNodes(GML_MultiSurface.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_Polygon.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_Point.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_MultiCurve.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_Curve.xPath, nsMgr).Count > 0)
                {
                    // The drawer receives the whole member, not its first child.
                    curves.Add(new GML_Curve(member, true, tr));
                }
            }
            curves.ForEach(n => n.Draw());
            ZWAssert.Equals(curves.Count, expectedCurvesAmount);
            ObjectIdCollection drawn = new ObjectIdCollection();
            // Gathers the ids produced by all selected drawers; the total must be 295.
            curves.ForEach(n => drawn.Add(n.Drawn));
            ZWAssert.Equals(drawn.Count, expectedDrawnAmount);
        }
    }
    public class T_ZbiorDanych_MultiCurve : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            List<GML_Drawer> curves = new List<GML_Drawer>();
            int expectedCurvesAmount = 5;
            int expectedCornerPoints = 204;
            foreach (XmlNode member in Features)
            {
                XmlNode node = member.FirstChild;
                // A feature qualifies through multicurve geometry alone, as long as it has no
                // surface, polygon or point geometry.
                if (
                    node.SelectNodes(GML_MultiSurface.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_Polygon.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_Point.xPath, nsMgr).Count <= 0 &&
                    node.SelectNodes(GML_MultiCurve.xPath, nsMgr).Count > 0)
                {
                    curves.Add(new GML_MultiCurve(member, true, tr));
                }
            }
            curves.ForEach(n => n.Draw());
            ZWAssert.Equals(curves.Count, expectedCurvesAmount);
            ObjectIdCollection drawn = new ObjectIdCollection();
            curves.ForEach(n => drawn.Add(n.Drawn));
            // The collected drawn ids are compared with 204.
            ZWAssert.Equals(drawn.Count, expectedCornerPoints);
        }
    }
    class T_ZbiorDanych_Multisurfaces : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            List<GML_MultiSurface> multiSurfaces = new List<GML_MultiSurface>();
            // Every entry in Drawers must be a GML_MultiDrawer, since foreach casts each one to
            // that type.
            foreach (GML_MultiDrawer md in Drawers)
            {
                foreach (GML_Drawer mdr in md._drawers)
                {
                    // Only the direct sub-drawers of each multi-drawer are inspected; 15 of them
                    // must be multisurfaces.
                    if (mdr is GML_MultiSurface) { multiSurfaces.Add(mdr as GML_MultiSurface); }
                }
            }
            int expectedAmount = 15;
            ZWAssert.Equals(multiSurfaces.Count, expectedAmount);
        }
    }
    public class T_ZbiorDanych_Polygons : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            int expectedAmount = 331;
            int polylines = 0;

            // Filters the shared drawn ids down to polylines and counts only the closed ones; open
            // polylines do not count toward 331.
            foreach (ObjectId objectId in new Entities(Drawn).Filter(typeof(Polyline), tr))
            {
                Polyline p = tr.GetObject(objectId, OpenMode.ForRead) as Polyline;
                if (p.Closed) polylines++;
            }
            ZWAssert.Equals(polylines, expectedAmount);
        }
    }
    class T_ZbiorDanych_Points : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            int expectedAmount = 1332;
            // Counts DBPoint entities among all ids drawn by the import.
            ZWAssert.Equals(new Entities(Drawn).Filter(typeof(DBPoint), tr).Count, expectedAmount);
        }
    }
    public class T_ZbiorDanych_Export : T_ZbiorDanych_Base 
    {
        ObjectIdCollection ItemsToExport { 
            get { 
                // Takes everything SSGet.All returns, not only the imported objects.
                return ZWLibrary.SSGet.All();
            }
        }
        public override void Evaluate()
        {
            GML_Exporter exporter = new GML_Exporter();
            // GetCurrentMethod inside Evaluate yields "Evaluate", so the file is written to
            // c:/Szansa/ZWGis/Evaluate.xml.
            string location = $"c:/Szansa/ZWGis/{MethodBase.GetCurrentMethod().Name}.xml";
            exporter.Path = location;
            exporter.Items = ItemsToExport;
            exporter.tr = tr;
            // Expects 1958 objects to be selected before the export runs.
            ZWAssert.Equals(1958, exporter.Items.Count);
            exporter.Evaluate();
            // Only checks that the file exists, not what it contains.
            ZWAssert.True(File.Exists(location));
        }
    }
    #endregion
}
