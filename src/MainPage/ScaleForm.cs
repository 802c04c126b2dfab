/*
 * Fits windows and labels designed in pixels to the display's DPI: Scale gives the ratio of the
 * display's DPI to 96 (1.25 at 120 DPI), and ScaleWindow and ScaleLabel divide the size, position
 * and font by it, so the controls keep their pixel size on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MainPage
{
    class ScaleForm
    {
        /// <summary>
        /// M11 is the horizontal ratio and M22 the vertical one. The screen's DPI is read, so it
        /// works before the window has a handle.
        /// </summary>
        internal static Matrix Scale()
        {
            using (System.Drawing.Graphics Screen = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return new Matrix(Screen.DpiX / 96, 0, 0, Screen.DpiY / 96, 0, 0);
            }
        }

        internal static void ScaleWindow(Window Control)
        {
            Matrix m = Scale();
            Control.Width = Control.Width / m.M11;
            Control.Height = Control.Height / m.M22;
            Control.Left = Control.Left / m.M11;
            Control.Top = Control.Top / m.M22;
            Control.FontSize = Control.FontSize / m.M11;
        }

        internal static void ScaleLabel(Label Control)
        {
            Matrix m = Scale();
            Control.Width = Control.Width / m.M11;
            Control.Height = Control.Height / m.M22;
            Control.Margin = new Thickness(Control.Margin.Left / m.M11, Control.Margin.Top / m.M22, Control.Margin.Right / m.M11, Control.Margin.Bottom / m.M22);
            Control.FontSize = Control.FontSize / m.M11;
        }
    }
}
