/*
 * Checks that the active view's extents fall within plus or minus 10000 drawing units.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace ZWLibrary.Test
{
	public class T_ActiveView : T_TestCase
	{
		public override void Evaluate()
		{
			var ext = ActiveView.Extents;
			ZWAssert.True(ext.MinPoint.X > -10000d);
			ZWAssert.True(ext.MinPoint.Y > -10000d);
			ZWAssert.True(ext.MaxPoint.X < 10000d);
			ZWAssert.True(ext.MaxPoint.Y < 10000d);
		}
	}
}
