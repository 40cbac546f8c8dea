/*
 * Holds one static flag, shared across the process, that tells the selection handler whether to
 * skip updating the GIS panel.
 */
namespace ZWGIS;

public class GisPanel_mem
{
    private static bool _isDisabled;

    public static bool IsDisabled => _isDisabled;

    public static void Disable()
    {
        _isDisabled = true;
    }

    public static void Enable()
    {
        _isDisabled = false;
    }
}
