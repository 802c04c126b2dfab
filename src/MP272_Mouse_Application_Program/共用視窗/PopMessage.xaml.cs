/*
 * Runs a plain message dialog that only closes: both the OK label and the close label act as
 * buttons, and neither sends anything to the mouse. Enter sets the hand cursor and hover image,
 * leave restores the arrow and normal image, left press shows the pressed image, and release
 * closes. The close label uses the close_* images with no brush, while the OK label uses the
 * Mbtm_* images with Color9, Color10 and Color11. On window load the texts come from
 * MainPage.Language, the close label is taken out of use for one message, and the children go to
 * Functions.SetControl.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MainPage;

namespace MP272_Mouse_Application_Program.共用視窗
{
    // PopMessage.xaml 的互動邏輯
    public partial class PopMessage : Window
    {
        private Matrix m;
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
        public PopMessage()
        {
            InitializeComponent();
        }

        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png"), null);
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_n.png"), null);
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
            // Mouse.OverrideCursor applies to the whole application, so release resets it before
            // closing instead of relying on MouseLeave.
            Mouse.OverrideCursor = Cursors.Arrow;
            // After release the close label shows its hover image again, not the pressed one.
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png"), null);
            this.Close();
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_d.png"), null);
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
            Mouse.OverrideCursor = Cursors.Arrow;
            LabelSet.BackGround(OK, new Uri("pack://application:,,,/Resources/Mbtm_d.png"), Color11);
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m = ScaleForm.Scale();
            System.IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            NativeMethods.SetWindowLong(windowHandle, NativeMethods.GWL_EXSTYLE, NativeMethods.WS_EX_TOOLWINDOW);
            OK.Content = MainPage.Language.Text099;
            TitleName.Content = MainPage.Language.MessagetitText;
            // MessageL is a TextBlock in this dialog, so the message goes into Text rather than
            // Content.
            MessageL.Text = MainPage.Language.MessageText;
            // When the message equals Text108 the close label is hidden and disabled, leaving OK
            // as the only button; Hidden still keeps its layout space, and IsEnabled false stops
            // it reacting to the mouse.
            if (MainPage.Language.MessageText == MainPage.Language.Text108)
            {
                MainClose.Visibility = System.Windows.Visibility.Hidden;
                MainClose.IsEnabled = false;
            }

            // Called last, after the texts and the close label's state are set.
            Functions.SetControl(this.Main.Children);
        }
    }
}
