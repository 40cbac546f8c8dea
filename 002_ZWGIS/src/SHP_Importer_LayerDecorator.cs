/*
 * Puts an entity on a named layer inside the decorator's transaction. If the drawing lacks that
 * layer it is created. Layer "0" is used when no name was given or creation returns null.
 */
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;

namespace ZWGIS
{
    public class SHP_Importer_LayerDecorator : ZWGisDecorator
    {
        protected bool _randomColors;

        protected string _layerName;
        public SHP_Importer_LayerDecorator(string layer)
        {
            _layerName = layer;
            _randomColors = false;
        }
        /// <summary>
        /// Objects that are not entities are left alone, and the call still reports OK.
        /// </summary>
        public override ErrorStatus Evaluate(ObjectId id)
        {
            var layer = Layer;
            if (null == layer) return ErrorStatus.InvalidInput;
            if (Tr.GetObject(id, OpenMode.ForWrite) is Entity ent) ent.Layer = layer;
            return ErrorStatus.OK;
        }

        public string Layer
        {
            get
            {
                // Both a null and an empty name fall back to layer "0".
                if (string.IsNullOrEmpty(_layerName)) return "0";
                return checkLayer(_layerName);
            }
        }

        private string checkLayer(string layerName)
        {
            if (Layers.Has(layerName, Tr)) return layerName;
            var lyr = ZWLibrary.Layer.GetOrCreate(layerName);
            if (lyr == null) return "0";
            // Only a newly created layer gets a random colour; a layer that already exists keeps
            // its own colour.
            if (_randomColors) lyr.Color = Color.FromColorIndex(ColorMethod.ByAci, GIS.LayerColorRandomizer.Get());

            return layerName;
        }
    }
}
