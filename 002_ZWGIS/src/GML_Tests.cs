/*
 * Test cases for drawing and importing GML. One checks that a multicurve drawing run produced
 * exactly 24 entities. The others run GML_Importer on a fixed file and compare how many drawers
 * and drawn objects it produced, and whether the drawn objects read back as initialized GML_Entity
 * objects.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace ZWGIS;

public class T_GML_Print_MultiCurve : T_GML_DrawMulticurve
{
    public override void Evaluate()
    {
        // The empty check runs before the exact count, so an empty result reports its own status
        // rather than the count mismatch.
        ZWAssert.False(drawn.Count == 0, (ErrorStatus)93);
        ZWAssert.Equals(drawn.Count, 24, (ErrorStatus)337);
    }

    public override ErrorStatus Finalize()
    {
        return ErrorStatus.OK;
    }
}

public class T_ImportBaseGML : T_TestCase
{
    public string Path = "C:\\Fabrikam\\ZWGis\\GML\\T_ImportBaseGML.gml";

    public override void Evaluate()
    {
        var importer = new GML_Importer(Path, true);
        importer.Evaluate();
        ObjectIdCollection drawn = importer.Drawn;
        ZWAssert.Equals(drawn.Count, 2, (ErrorStatus)337);
        ZWAssert.True(new GML_Entity(drawn[0]).IsInitialized());
        ZWAssert.True(new GML_Entity(drawn[1]).IsInitialized());
    }
}

public class T_ImportZbiorDanychGML : T_TestCase
{
    public string Path = "C:\\Fabrikam\\ZWGis\\GML\\Zbiór danych GML.gml";

    public override void Evaluate()
    {
        var importer = new GML_Importer(Path, true);
        importer.Evaluate();
        ZWAssert.Equals(importer.Drawers.Count, 3035);
        ObjectIdCollection drawn = importer.Drawn;
        var firstCount = 287;
        var secondCount = 499;
        var thirdCount = 1332;
        // The three group counts add up to 2118 drawn objects, fewer than the 3035 drawers checked
        // above.
        ZWAssert.Equals(drawn.Count, secondCount + thirdCount + firstCount);
    }

    public override ErrorStatus Finalize()
    {
        return ErrorStatus.OK;
    }
}
