/*
 * A GIS.Printer that passes every message on to ZWLibrary.ZWPrinter.
 */
namespace ZWGIS
{
	using GIS;

	class ZwGisPrinter : GIS.Printer
	{
		public override void Print(string msg)
		{
			ZWLibrary.ZWPrinter.Print(msg);
		}
	}
}
