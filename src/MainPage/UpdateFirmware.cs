/*
 * Names of the firmware that VersionSelect picks for a mouse family.
 */
namespace MainPage
{
    class UpdateFirmware
    {
        internal static string[] UpFirmwareNArr = { "GLADIUS" };
    }
}
