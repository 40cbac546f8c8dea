/*
 * Reuses the complex-member input and drawn entities from its base test, and expects the first
 * drawn entity to belong to exactly one group.
 */
using GML;
using System.Linq;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.GML.Tests;
using ZWLibrary;
using ZWTests;

namespace ZWGIS.GML.Tests
{
    internal class T_GML_GroupFromComplexMember : T_GML_ReadDataFromComplexMember
    {
        public override void Evaluate()
        {
            ZWAssert.NotNull(drawn);
            ZWAssert.True(drawn.Count > 0);
            ZWAssert.Equals(GroupReader.GetGroups(drawn[0], tr).Count, 1);
        }
    }
}
