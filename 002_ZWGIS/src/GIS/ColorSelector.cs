using System.Windows.Forms;

namespace GIS
{
    /// <summary>
    /// Lets the user pick a colour; Color gives the last one picked with OK.
    /// </summary>
    public interface ColorSelector
    {
        DialogResult Select();
        System.Drawing.Color Color();
    }
}
