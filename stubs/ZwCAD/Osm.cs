// Part of the CAD host stand-in (not the host's code): what the OpenStreetMap part calls: the
// document's ViewChanged event, raised when the current view changes, and the image definition's
// reactor that erases its images when it is erased.
using System;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZwSoft.ZwCAD.ApplicationServices
{
	public partial class Document
	{
		public event EventHandler ViewChanged;
		internal void OnViewChanged() => ViewChanged?.Invoke(this, EventArgs.Empty);
	}
}

namespace ZwSoft.ZwCAD.DatabaseServices
{
	public partial class RasterImageDef
	{
		public override void Erase(bool erasing)
		{
			base.Erase(erasing);
			foreach (var image in _reactors.OfType<RasterImage>().ToList()) image.Erase(erasing);
		}
	}
}
