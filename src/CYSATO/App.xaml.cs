/*
 * Keeps only the -s and /debug switches in the static Args array for the rest of the program, then
 * sets the main window as the startup page.
 */
using System;
using System.Linq;
using System.Windows;

namespace CYSATO
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App
    {
        public static string[] Args;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (e.Args.Count() > 0)
            {
                 // Args has the same length as e.Args, and unrecognised switches stay null at
                 // their index, so "-x /debug" gives [null, "/debug"]; with no arguments Args is
                 // null.
                 Args = new string[e.Args.Count()];
                 for (int c = 0; e.Args.Count() > c; c++)
                 {
                     if (e.Args[c] == "-s" || e.Args[c] == "/debug")
                     {
                         Args[c] = e.Args[c];
                     }
                 }
            }
            else
                Args = null;

            Application.Current.StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
        }       
    }
}
