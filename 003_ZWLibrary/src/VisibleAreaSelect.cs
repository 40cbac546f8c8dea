using ZwSoft.ZwCAD.DatabaseServices;
using Library;
using Library.UserInput;

namespace ZWLibrary 
{
	/// <summary>
	/// Selects the currently visible data.
	/// </summary>
	public class VisibleAreaSelect : IAreaSelector
	{
		BBox IAreaSelector.Select()	
		{
			// The current view extents are converted to the library's bounding box type.
			return ExtentsExtender.ToBBox(ActiveView.Extents);
		}
	}
}
