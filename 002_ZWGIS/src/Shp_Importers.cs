/*
 * Imports a shapefile and post-processes the entities it draws. SHP_Importer opens the file at
 * Path and hands it to a ShpDrawer, along with the attribute columns, the path as a progress label
 * and Options; Evaluate then delegates to the drawer. Initialize must run before Evaluate or
 * Drawn, and Options must be set before Initialize because its value is passed to the drawer at
 * that point. Each decorator acts on one drawn entity id, using the Tr and Space it inherits, to
 * choose a layer name from a field value, add a hatch, or draw labels.
 */
using System.Data;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    public class SHP_Importer : Gis_Importer
    {
        /// <summary>
        /// Ta propriété est fondatrice du dessinateur
        /// </summary>
        protected ShpDrawer drawer;
        public DotSpatial.Data.Shapefile sf;
        
        public SHP_Importer(string path):base(path)
        {
            
        }

        public ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            // A null or empty path returns InvalidInput before any file is opened.
            if (string.IsNullOrEmpty(Path)) return ErrorStatus.InvalidInput;

            sf = DotSpatial.Data.Shapefile.OpenFile(Path);

            System.Data.DataTable table = sf.Attributes.Table;

            drawer = new ShpDrawer(sf);
            drawer.DataColumns = table.Columns;
            drawer.ProgressLabel = Path;

            drawer.Options = Options;

            return ErrorStatus.OK;
        }

        public GIS.SHP_Import_options Options { get; set; }

        public ObjectIdCollection Drawn => drawer.Drawn;

        public virtual ErrorStatus Evaluate()
        {
            return drawer.Evaluate();
        }
    }

    public class SHP_Importer_ByFieldLayerDecorator : SHP_Importer_LayerDecorator
    {
        string _field;

        /// <summary>
        /// The base starts with layer "0", which Evaluate replaces for each entity with that
        /// entity's field value.
        /// </summary>
        public SHP_Importer_ByFieldLayerDecorator(string field, bool randomColors) : base("0")
        {
            _field = field;
            _randomColors = randomColors;
        }

        public override ErrorStatus Evaluate(ObjectId id)
        {
            if (string.IsNullOrEmpty(_field)) return ErrorStatus.InvalidInput;

            // A missing or null field value gives NotApplicable, and the base layer step is not
            // run for that entity.
            var obj = ShpEntityFactory.Create(id, Tr).Data[_field];
            if(obj is null) return ErrorStatus.NotApplicable;

            // A field value of 12 gives layer "12".
            _layerName = obj.ToString();
            var res = base.Evaluate(id);
            return res;
        }
    }

    public class SHP_Importer_FillDecorator : ZWGisDecorator
    {
        GIS.Hatch_Options options;

        public SHP_Importer_FillDecorator(GIS.Hatch_Options hatching)
        {
            options = hatching;
        }

        public override ErrorStatus Evaluate(ObjectId id)
        {
            var source = Tr.GetObject(id, OpenMode.ForRead) as Entity;
            ZWTests.ZWAssert.NotNull(source);

            Hatch target;
            var res = ZWLibrary.HatchFactory.Create(id, Tr, out target);
            ZWTests.ZWAssert.IsOk(res);

            // The hatch is put on the source entity's layer and then appended to the inherited
            // space inside Tr.
            target.Layer = source.Layer;
            target.SetHatchPattern(HatchPatternType.PreDefined, options.Pattern);
            target.PatternScale = options.Scale;
            target.Transparency = TransparentFactor(options.Transparency);
            target.Color = Color.FromColor(options.color);
            Space.AppendEntity(target);
            Tr.AddNewlyCreatedDBObject(target, true);

            return res;
        }

        Transparency TransparentFactor(int percentage)
        {
            // The percentage is expected in the range 0 to 100: 40 gives alpha 40 * 255 / 100 =
            // 102 in integer math and Transparency(153), 0 gives 255 (opaque) and 100 gives 0.
            byte alpha = (byte)(percentage * 255 / 100);
            return new Transparency((byte)(255 - alpha));
        }
    }

    /// <summary>
    /// Peut être appliqué à chaque objet pour:
    /// -étiquetter les items
    /// </summary>
    public class SHP_Importer_LabelingDecorator : ZWGisDecorator
    {
        GIS.Label_options _opts;

        public SHP_Importer_LabelingDecorator(GIS.Label_options opts)
        {
            _opts = opts;
        }

        public override ErrorStatus Evaluate(ObjectId id)
        {
            // A new labeler is made for each entity and given Tr and Space before Label runs.
            var labeler = new ShpLabeler(_opts);

            // --- get item at id
            var item = ShpEntityFactory.Create(id, Tr);
            
            // --- be ready to draw labels
            labeler.tr = Tr;
            labeler.ActiveSpace = Space;

            // --- label
            labeler.Label(item);

            // --- return result
            return ErrorStatus.OK;
        }
    }
}
