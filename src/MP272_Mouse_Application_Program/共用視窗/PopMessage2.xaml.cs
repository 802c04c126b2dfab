/*
 * Shows a localized confirmation dialog whose labels act as buttons. Window_Loaded fills the
 * title, message and button texts from MainPage.Language and passes the Main grid's children to
 * MainPage.Functions.SetControl. Each label swaps its background through
 * MainPage.LabelSet.BackGround as the pointer enters, presses and leaves, using the _n, _o and _d
 * images. Releasing OK sets DialogResult to true and releasing Cancel sets it to false. Either
 * assignment closes a dialog opened with ShowDialog. The close label calls Close without setting a
 * result.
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
    /// PopMessage2.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessage2 : Window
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
        /// Color9, Color10 and Color11 go with the normal, hover and pressed images of the OK and
        /// Cancel labels.
        /// </summary>
        SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
        public PopMessage2()
        {
            InitializeComponent();
        }

        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            // Mouse.OverrideCursor applies to the whole application, so every leave and release
            // handler sets it back to Arrow.
            Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png", UriKind.Absolute));
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_n.png", UriKind.Absolute));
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
            // The hover image is restored because the pointer is still over the label when the
            // button is released.
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png", UriKind.Absolute));
            // DialogResult is left unset here, so ShowDialog returns false once the window closes.
            this.Close();
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_d.png", UriKind.Absolute));
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            // Hover uses the _o image with the brighter Color10 brush. Leave goes back to _n with
            // Color9.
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
            // The pressed image stays in place while the dialog closes.
            MainPage.LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
            // Assigning DialogResult closes the dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m = MainPage.ScaleForm.Scale();
            var helper = new WindowInteropHelper(this);
            IntPtr hwnd = helper.Handle;
            // Replacing the extended style with WS_EX_TOOLWINDOW keeps the dialog off the taskbar.
            MainPage.NativeMethods.SetWindowLong(hwnd, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            // The texts are read when the dialog loads, so they follow whatever language
            // MainPage.Language holds at that moment.
            this.TitleName.Content = MainPage.Language.MessagetitText;
            this.Cancel.Content = MainPage.Language.Text010;
            this.OK.Content = MainPage.Language.Text099;
            this.MessageL.Text = MainPage.Language.MessageText;
            // SetControl receives every child of the Main grid in one call, after the texts have
            // been assigned.
            MainPage.Functions.SetControl(this.Main.Children);
        }

        private void Cancel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // As for the OK and close labels, marking the press handled keeps it from bubbling
            // past the label, and the pressed image stays.
            e.Handled = true;
        }

        private void Cancel_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(Cancel, new Uri("pack://application:,,,/Resources/Mbtm_o.png", UriKind.Absolute), Color10);
        }

        private void Cancel_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(Cancel, new Uri("pack://application:,,,/Resources/Mbtm_n.png", UriKind.Absolute), Color9);
        }

        private void Cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(Cancel, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
        }

        private void Cancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // The pressed image is kept while the dialog closes.
            MainPage.LabelSet.BackGround(Cancel, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
            // Assigning false closes the dialog and makes ShowDialog return false.
            this.DialogResult = false;
        }
    }
}
