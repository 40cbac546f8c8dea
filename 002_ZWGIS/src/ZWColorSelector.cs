/*
 * Wraps the CAD color dialog as a GIS ColorSelector. Select stores the chosen color only on OK,
 * and the accessors return it as a CAD color or a System.Drawing color.
 */
using System.Drawing;
using System.Windows.Forms;

using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Windows;

using GIS;

namespace ZWGIS
{
	class ZWColorSelector : ColorSelector
	{
		ZwSoft.ZwCAD.Colors.Color _color;

		public System.Drawing.Color Color()
		{
			// Call this only after Select has returned OK, because _color is not set before that.
			return _color.ColorValue;
		}

		public ZwSoft.ZwCAD.Colors.Color ZWColor()
		{
			return _color;
		}

		public DialogResult Select()
		{
			ZwSoft.ZwCAD.Windows.ColorDialog dialog = new ZwSoft.ZwCAD.Windows.ColorDialog();
			DialogResult result = dialog.ShowDialog();
			if (result != DialogResult.OK)
			{
				return result;
			}
			
			_color = dialog.Color;
			return result;
		}
	}
}
