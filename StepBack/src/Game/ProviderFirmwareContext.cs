/*
 * Firmware contexts with fixed numbers grouped by hundreds; SURFACE is 0, and the six
 * element-named contexts share the 300s.
 */
namespace StepBack.Game
{
    public enum ProviderFirmwareContext
    {
        SURFACE = 0,
        KERNEL = 101,
        PULSE = 102,
        PARADOX = 201,
        CARELESS = 301,
        TALKATIVE = 302,
        WISHFUL = 303,
        SILLY = 304,
        REASONABLE = 305,
        UNLUCKY = 306,
        PROD = 401,
    }
}
