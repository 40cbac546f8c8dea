/*
 * Supplies default label settings: active text style, centered attachment with wipeout, and linear
 * labels set parallel to the line, repeated along it at a distance of 100.0 and placed on top.
 */
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace ZWGIS;

public class DefaultLinear_Label_options : Linear_Label_options
{
    public DefaultLinear_Label_options()
    {
        LabelParalell = true;
        Multilabeling = true;
        MultilabelingDistance = 100.0;
        Position = LinearLabelPosition.top;
    }
}

public class Default_options : Label_options
{
    public Default_options()
    {
        StyleName = TextStyles.Active;
        TextHeight = 0.0025;
        Attachment = (int)AttachmentPoint.MiddleCenter;
        Wipeout = true;
        Linear = new DefaultLinear_Label_options();
    }
}
