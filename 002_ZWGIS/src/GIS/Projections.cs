using System.Collections.Generic;
using System.Windows.Forms;
using DotSpatial.Projections;

namespace GIS
{
    /// <summary>
    /// The coordinate systems the dialogs offer: Poland's CS2000 zones and CS92, WGS 84 and Web
    /// Mercator.
    /// </summary>
    public class Projections : List<ProjectionInfo>
    {
        public Projections()
        {
            foreach (int code in new[] { 2176, 2177, 2178, 2179, 2180, 4326, 3857 })
            {
                Add(ProjectionInfo.FromEpsgCode(code));
            }
        }

        /// <summary>
        /// Lists an empty first item (none chosen) and then each system, selecting the one with the
        /// code of the given projection.
        /// </summary>
        internal void Fill(ComboBox list, ProjectionInfo selected)
        {
            list.Items.Add("");
            foreach (ProjectionInfo p in this)
            {
                list.Items.Add("EPSG:" + p.AuthorityCode + " " + p.Name);
            }
            list.SelectedIndex = selected == null ? 0 : FindIndex(p => p.AuthorityCode == selected.AuthorityCode) + 1;
        }

        internal ProjectionInfo Selected(ComboBox list)
        {
            return list.SelectedIndex > 0 ? this[list.SelectedIndex - 1] : null;
        }
    }
}
