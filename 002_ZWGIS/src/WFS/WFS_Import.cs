/*
 * Connects the shared WFS import form to the CAD drawing. WFS_Area_Factory turns two CAD corner
 * points and a coordinate system into a WFS_Area. ZWWFS_Import_Form supplies CAD-based area
 * pickers, zoom, projection conversion and a CRS dialog, and imports the chosen file through
 * GML_Importer.
 */
using System.Windows.Forms;

using NetTopologySuite.Geometries;
using Point = NetTopologySuite.Geometries.Point;

using DotSpatial.Projections;

using ZwSoft.ZwCAD.Geometry;


using WFS;
using GIS;
using Library;

using ZWLibrary;

namespace ZWGIS.WFS
{
    class WFS_Area_Factory
    {
        public static WFS_Area Create(Point3d p1, Point3d p2, ProjectionInfo crs) => new WFS_Area(new Point(p1.X, p1.Y, p1.Z), new Point(p2.X, p2.Y, p2.Z), crs);

        /// <summary>
        /// The 2D overload sets Z to 0 on both corners; the 3D overload keeps each corner's Z.
        /// </summary>
        public static WFS_Area Create(Point2d p1, Point2d p2, ProjectionInfo crs) => new WFS_Area(new Point(p1.X, p1.Y, 0), new Point(p2.X, p2.Y, 0), crs);
        
    }


    public class ZWWFS_Import_Form : WFS_Import_Form
    {
        public ZWWFS_Import_Form(ITextProvider txts, GisServers servers, Projections projections, ProjectionInfo fixedProjection) : base(txts, servers, projections, fixedProjection)
        {
            visibleRangeSelector = new VisibleAreaSelect();
            userRangeSelector = new ByUserAreaSelect(_txts.get("IDS_AreaSelector_Prompt1"), _txts.get("IDS_AreaSelector_Prompt2"));
            zoomer = new ByZWCommandZoom();
            cRCConverter = new DrawingProjectionConverter();
            CRCSelector = new GIS.CRC.CRCSelector_ByDlg(_txts, projections, fixedProjection, _txts.get("IDS_CRC_Select_button"));
        }

        protected override void InitModel()
        {
            // Supplies the model instance the base form works with.
            model = new WFS_Import_Model();
        }

        #region messages
        protected override void Print(string msg)
        {
            ZWPrinter.Print(msg);
        }
        #endregion

        protected override void Import(string path)
        {
            GML_Importer im = new GML_Importer(path, Inverted);
            // The completion box appears once Evaluate returns, whatever the importer drew.
            im.Evaluate();
            MessageBox.Show(_txts.get("IDS_WFS_Import_Complete"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
