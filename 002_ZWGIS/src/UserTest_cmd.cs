/*
 * Registers the WMSTest and GMLTest commands, which run the WMS import test and the GML drawer
 * test.
 */
using ZwSoft.ZwCAD.Runtime;

using ZWGIS.GML.Tests;
using ZWGIS.WMS;

namespace ZWGIS
{
	class UserTest_cmd
	{
		[CommandMethod("WMSTest")]
		public static void WMSTest()
		{
			Test_ZWWMS_Import.Run();
		}

		[CommandMethod("GMLTest")]
		public static void GMLTest()
		{
			T_GMLDrawer test = new T_GMLDrawer();
			test.Initialize();
			test.Evaluate();
			test.Finalize();
		}

	}
}
