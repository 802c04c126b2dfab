/*
 * Stand-in for the programs that the program starts beside its exe: each model's firmware updater
 * (<M>\Firmware\<M> Firmware Update.exe) and the installers (ELVAVEL Update File.exe, RenneRen
 * File.exe). It updates and installs nothing: it says which one it stands for and ends.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Tool
{
    static class Program
    {
        static void Main()
        {
            MessageBox.Show("Stand-in for " + Process.GetCurrentProcess().ProcessName + ": nothing is updated or installed.", "Stand-in");
        }
    }
}
