/*
 * Shows a confirm box with two labels: OK ends the dialog with true and MainClose ends it with
 * false, and the caller reads the choice from the bool? that ShowDialog returns. Both labels
 * change image on enter, leave and press through MainPage.LabelSet.BackGround. The OK label also
 * gets a brush, while MainClose gets null. All texts and the native window setup are applied in
 * Window_Loaded, after the window has been shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// PopMessageVer1.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer1 : Window
    {
        Matrix m;
        public PopMessageVer1()
        {
            InitializeComponent();

          
        }

        /// <summary>
        /// Color9, Color10 and Color11 go to LabelSet.BackGround with the OK label's leave, enter
        /// and press images.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        private SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        private SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        private SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        private SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        private SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        private SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        private SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        private SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        private SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        private SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        private SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hand cursor is set for the whole application through Mouse.OverrideCursor and is
            // reset to the arrow on leave or release.
            Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(this.MainClose, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), null);
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.MainClose, new Uri("pack://application:,,,/Resources/Mbtm_n.png"), null );
        }

        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handling MouseDown keeps the press from bubbling up to the grid and window.
            e.Handled = true;
        }

        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Assigning DialogResult on a window opened with ShowDialog closes it, so no Close
            // call is needed. The cursor is reset first because it was overridden for the whole
            // application.
            this.DialogResult = false;
            MainPage.LabelSet.BackGround(this.MainClose, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), null );
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(this.MainClose, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), null );
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same as MainClose_MouseDown: the press stops at the label.
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(this.OK, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), Color10);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.OK, new Uri("pack://application:,,,/Resources/Mbtm_n.png"), Color9);
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(this.OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Same pattern as MainClose but with true. Assigning DialogResult throws
            // InvalidOperationException if the window was not shown with ShowDialog.
            this.DialogResult = true;
            MainPage.LabelSet.BackGround(this.OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.m = MainPage.ScaleForm.Scale();
            // The native handle exists only after the window has been shown, so this runs in
            // Loaded rather than in the constructor.
            IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            MainPage.NativeMethods.SetWindowLong(windowHandle, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            MainPage.Functions.SetControl(this.Main.Children);

            // The texts are assigned on load, so any content a caller sets before showing the
            // window is replaced.
            this.TitleName.Content = MainPage.Language.Text103;
            this.MessageL.Text = MainPage.Language.Text081;
            this.OK.Content = MainPage.Language.Text090;
            this.MainClose.Content = MainPage.Language.Text010;

            windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
        }
    }
}
