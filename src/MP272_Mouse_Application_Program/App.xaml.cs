/*
 * Keeps the recognised switches "-s" and "/debug" in the static Args array and starts the app on
 * the appmessage window. Args has one slot per argument, any other slots stay null, and Args is
 * null when no arguments are passed.
 */
using System;
using System.Linq;
using System.Windows;

namespace MP272_Mouse_Application_Program
{
    public partial class App : Application
    {
        public static string[] Args;
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (e.Args.Count() > 0)
            {
                Args = new string[e.Args.Count()];
                for (int i = 0; i < e.Args.Count(); i++)
                {
                    if (e.Args[i] == "-s" || e.Args[i] == "/debug")
                    {
                        Args[i] = e.Args[i];
                    }
                }
            }
            else
            {
                Args = null;
            }
            Application.Current.StartupUri = new Uri(@"共用視窗\appmessage.xaml", UriKind.RelativeOrAbsolute);
        }
    }
}
