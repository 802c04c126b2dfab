/*
 * Shows a one-button notice. Its title, message and button text come from MainPage.Language when
 * the window loads. The OK label changes its image and brush on enter, leave and press through
 * MainPage.LabelSet.BackGround. Releasing the left button over it ends the dialog with true. The
 * caller must open it with ShowDialog, because assigning DialogResult on a window that is not
 * modal throws InvalidOperationException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// PopMessageVer2.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer2 : Window
    {
        public PopMessageVer2()
        {
            InitializeComponent();


        }

        Matrix m;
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

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling past the label to the grid and window.
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application until OK_MouseLeave puts the arrow
            // back.
            Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(this.OK_Copy, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), Color10);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.OK_Copy, new Uri("pack://application:,,,/Resources/Mbtm_n.png"), Color9);
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(this.OK_Copy, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // DialogResult is set only while this window is active; a release that reaches the
            // label while another window has focus leaves the dialog open. The arrow is put back
            // first, as the leave handler may not run once the dialog closes.
            if (IsActive)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                this.DialogResult = true;
                this.Close();
            }
            MainPage.LabelSet.BackGround(this.OK_Copy, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.m = MainPage.ScaleForm.Scale();
            // The native handle exists once the window has been shown, which is why this setup
            // runs in Loaded rather than in the constructor.
            IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            MainPage.NativeMethods.SetWindowLong(windowHandle, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            MainPage.Functions.SetControl(this.Main.Children);

            // The texts are assigned on load, so any content a caller sets before showing the
            // window is replaced.
            this.TitleName.Content = MainPage.Language.Text104;
            this.OK_Copy.Content = MainPage.Language.Text099;
            this.MessageL.Text = MainPage.Language.Text077;
        }
    }
}
