/*
 * A WinForms tab hosting a GML_Tree that fills the control inside a small margin. It shows the
 * selected items as one XML node built by GML_FeatureCollection_Reader.
 */
using System.Drawing;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using GML;

namespace ZWGIS;

public partial class Gml_tab : UserControl
{
    public Gml_tab()
    {
        InitializeComponent();

        _view = new GML_Tree();
        Controls.Add(_view);
        _view.Location = new Point(5, 5);
        _view.Width = Width - 10;
        // Leaves 5 pixels plus the default bottom margin below the tree, and the anchors keep that
        // gap as the tab resizes.
        _view.Height = ClientSize.Height - _view.Top - DefaultMargin.Bottom - 5;
        _view.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
    }

    internal void Display(ObjectIdCollection items, Transaction tr)
    {
        var reader = new GML_FeatureCollection_Reader(items, tr);
        _view.Display(reader.AsXMLNode());
    }
}
