/*
 * SystemParametersInfo actions and flags used to set the pointer speed and acceleration.
 */
namespace MainPage
{
    class Win32Sets
    {
        internal const uint SPI_SETMOUSE = 0x0004;
        internal const uint SPI_SETMOUSESPEED = 0x0071;
        internal const uint SPIF_SENDCHANGE = 0x0002;
    }
}
