/*
 * Runs a confirmation dialog whose OK button sends a fixed feature command to the mouse through
 * Functions.SetFeature before closing, while the close button only closes. Both labels behave as
 * buttons: enter sets the hand cursor and hover image, leave restores the arrow and normal image,
 * left press shows the pressed image, and release acts. When the MessageL label loads, the window
 * takes its texts from MainPage.Language, moves to a fixed offset for two specific messages, and
 * hands its children to Functions.SetControl.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MainPage;
using System.Windows.Media.Effects;

namespace MP272_Mouse_Application_Program.共用視窗
{
    // PopMessageSur.xaml 的互動邏輯
    public partial class PopMessageSur : Window
    {
        /// <summary>
        /// Scale matrix from ScaleForm.Scale(), read only to scale the fixed position offsets in
        /// MessageL_Loaded.
        /// </summary>
        private Matrix m;
        /// <summary>
        /// Color9, Color10 and Color11 are the normal, hover and pressed brushes passed to
        /// LabelSet.BackGround along with the Mbtm_n, Mbtm_o and Mbtm_d images.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
        public PopMessageSur()
        {
            InitializeComponent();
        }

        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), Color10);
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_n.png"), Color9);
        }

        /// <summary>
        /// Marking MouseDown handled stops the press from bubbling on to the Grid and the window.
        /// </summary>
        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
            Mouse.OverrideCursor = Cursors.Arrow;
            this.Close();
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_o.png"), Color10);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_n.png"), Color9);
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
            // The command is sent before Close, on left-button release over the OK label, after
            // the pressed image is set.
            Functions.SetFeature(new byte[] { 12, 196, 6, 7 }, Define.MouseDevice);
            Mouse.OverrideCursor = Cursors.Arrow;
            this.Close();
        }

        /// <summary>
        /// Attached to the MessageL label's Loaded event in XAML, so it runs when that label loads,
        /// by which time the window's native handle exists.
        /// </summary>
        private void MessageL_Loaded(object sender, RoutedEventArgs e)
        {
            m = ScaleForm.Scale();
            System.IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            NativeMethods.SetWindowLong(windowHandle, NativeMethods.GWL_EXSTYLE, NativeMethods.WS_EX_TOOLWINDOW);
            TitleName.Content = MainPage.Language.MessagetitText;
            OK.Content = MainPage.Language.Text099;
            MainClose.Content = MainPage.Language.Text010;
            MessageL.Content = MainPage.Language.MessageText;

            // Only the NoFunction and NoLeftKey messages move the window; e.g. with M11 and M22
            // both 1.25, Top becomes Define.Top + 146.4 and Left becomes Define.Left + 412. Any
            // other message leaves the window where it was placed.
            if (MessageL.Content.ToString() == MainPage.Language.NoFunction || MessageL.Content.ToString() == MainPage.Language.NoLeftKey)
            {
                this.Top = Define.Top + (183 / m.M11);
                this.Left = Define.Left + (515 / m.M22);
            }

            // Runs after every Content assignment, so SetControl receives the children with their
            // final texts.
            Functions.SetControl(this.Main.Children);
        }
    }
}
