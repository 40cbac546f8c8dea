/*
 * Test suite whose Evaluate passes ErrorStatus.NotImplementedYet to ZWAssert.Error.
 */
using ZWTests;
using ZWGIS;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS.GML.Tests
{
    class T_WFS : T_TestSuite
    {
        public override void Evaluate()
        {
            ZWAssert.Error(ErrorStatus.NotImplementedYet);

        }
    }
}
