/*
 * Shows a localized two-button confirmation dialog. OK sits beside MainClose, which carries the
 * same Language.Text010 text as PopMessage2's Cancel label. Window_Loaded first passes the Main
 * grid's children to MainPage.Functions.SetControl and then fills the title, message and button
 * texts from MainPage.Language. Each label swaps between the _n, _o and _d button images through
 * MainPage.LabelSet.BackGround on leave, enter and press. Releasing OK sets DialogResult to true
 * and releasing MainClose sets it to false. Either assignment closes a dialog opened with
 * ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// popmessageVer5.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer5 : Window
    {
        System.Windows.Media.Matrix m;
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        /// <summary>
        /// Color9, Color10 and Color11 go with the normal, hover and pressed images of the OK
        /// label.
        /// </summary>
        SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
        public PopMessageVer5()
        {
            InitializeComponent();
        }

        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            // Mouse.OverrideCursor is application-wide, so the leave and release handlers set it
            // back to Arrow.
            Mouse.OverrideCursor = Cursors.Hand;
            // MainClose gets the same button images as OK but is called without a brush argument.
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_o.png", UriKind.Absolute));
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_n.png", UriKind.Absolute));
        }

        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking MouseDown handled keeps the press from bubbling up to the grid and the
            // window.
            e.Handled = true;
        }

        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Assigning false closes the dialog with that result. The image update below still
            // runs afterwards in this handler.
            this.DialogResult = false;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_o.png", UriKind.Absolute));
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute));
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            // Hover pairs the _o image with Color10. Leave restores _n with Color9.
            MainPage.LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_o.png", UriKind.Absolute), Color10);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_n.png", UriKind.Absolute), Color9);
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Assigning true closes the dialog and makes ShowDialog return true. The pressed image
            // is then set on the closing window.
            this.DialogResult = true;
            MainPage.LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m = MainPage.ScaleForm.Scale();
            var helper = new WindowInteropHelper(this);
            IntPtr hwnd = helper.Handle;
            // Replacing the extended style with WS_EX_TOOLWINDOW keeps the dialog off the taskbar.
            MainPage.NativeMethods.SetWindowLong(hwnd, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            // Here SetControl runs before the texts are assigned, which is the reverse of the
            // order in PopMessage2.
            MainPage.Functions.SetControl(this.Main.Children);
            this.TitleName.Content = MainPage.Language.Text104;
            // MainClose holds a text label here, where PopMessage2 uses a close image. Its Content
            // is set from the same Text010 entry as that dialog's Cancel label.
            this.MainClose.Content = MainPage.Language.Text010;
            this.OK.Content = MainPage.Language.Text079;
            this.MessageL.Text = MainPage.Language.Text107;
        }
    }
}
