/*
 * Keeps the application to one running copy through a hidden helper window that opens the main
 * window. A second copy finds the first copy's helper by the title set in its XAML, sends it
 * message 65529 and shuts down. The first copy's hook then relays that message to its MainWindow.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// appmessage.xaml 的互動邏輯
    /// </summary>
    public partial class appmessage : Window
    {
        private Window MainWin;
        public appmessage()
        {
            InitializeComponent();
            Process Current = Process.GetCurrentProcess();
            Process[] CurrentProcess = Process.GetProcessesByName(Current.ProcessName);

            // GetProcessesByName also returns this process, so more than one match means another
            // copy is already running.
            if (CurrentProcess.Length > 1)
            {
                var hw = MainPage.NativeMethods.FindWindow(null, "CYSATOMESSAGE");
                // SendMessage waits until the first copy's helper has processed the message, so
                // Shutdown is only requested after the relay has run.
                MainPage.NativeMethods.SendMessage(hw, 65529, 0, IntPtr.Zero);
                Application.Current.Shutdown(); 
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 65529)
            {
                IntPtr hwndMW = new WindowInteropHelper(MainWin).Handle;
                // The relay passes 1 as wParam, where the second copy sent 0. handled stays false,
                // so the message still goes on to default processing.
                MainPage.NativeMethods.SendMessage(hwndMW, 65529, 1, IntPtr.Zero);
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var helper = new WindowInteropHelper(this);
            IntPtr hwnd = helper.Handle;
            // Replacing the whole extended style with WS_EX_TOOLWINDOW keeps this helper off the
            // taskbar.
            MainPage.NativeMethods.SetWindowLong(hwnd, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            HwndSource source = HwndSource.FromHwnd(hwnd);
            source.AddHook(new HwndSourceHook(WndProc));

            MainWin = new MainWindow();
            MainWin.Show();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with SystemKey set to F4; only that combination is
            // marked handled.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }
    }
}
