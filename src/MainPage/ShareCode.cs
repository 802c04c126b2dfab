/*
 * Holds the vendor, product and version codes that ListForHidDevice keeps devices by.
 */
namespace MainPage
{
    class ShareCode
    {
        internal static string[] VIDAry = { "0b05", "12cf" };
        internal static string[] PIDAry = { "0272", "181a", "181b" };
        internal static int[] SNAry = { 0x2901, 0x2902, 0x2700, 0x3400, 0x3401 };

    }
}
