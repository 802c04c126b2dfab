/*
 * Shows an update prompt and reports the user's choice through DialogResult. OK_MouseLeftButtonUp,
 * which repaints OK_Copy, sets true; OK_MouseLeftButtonUp_1 (for OK) and
 * MainClose_MouseLeftButtonUp set false. Each of the three controls gets a new background image
 * when the pointer enters, leaves, presses and releases, and the two buttons also get a brush.
 * Meanwhile the application-wide cursor switches between hand and arrow. Once the window has
 * loaded, it gives itself the tool-window style and takes its title, message and button captions
 * from MainPage.Language.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using MP272_Mouse_Application_Program;
using System.Windows;
using System.Windows.Media;



namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// PopMessageVer4.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer4 : System.Windows.Window
    {

        /// <summary>
        /// Filled from MainPage.ScaleForm.Scale when MessageL_Loaded runs.
        /// </summary>
        private System.Windows.Media.Matrix m;
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        /// <summary>
        /// In this window, Color9 goes with the resting image Mbtm_n, Color10 with the hover image
        /// Mbtm_o and Color11 with the pressed image Mbtm_d, for both buttons alike.
        /// </summary>
        SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
      

        
        public PopMessageVer4()
        {
            
            // Builds the controls from the XAML only; the captions are filled in MessageL_Loaded,
            // after the language texts are in place.
            InitializeComponent();
  


        }

        #region 右上角關閉按鈕 Start =================================================================================
        private void MainClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application, not just to this control, so every
            // switch to Hand is paired with a return to Arrow on leave and on release.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
            MainPage.LabelSet.BackGround(this.MainClose, new System.Uri(@"pack://application:,,,/Resources/close_o.png"));
            
        }

        private void MainClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.MainClose, new System.Uri(@"pack://application:,,,/Resources/close_n.png"));
            
        }

        private void MainClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the bubbling MouseDown as handled, so it does not travel on to the elements
            // that enclose the corner button.
            e.Handled = true;
        }

        private void MainClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The cursor is reset before DialogResult is set, because setting it closes a window
            // opened with ShowDialog, and OverrideCursor outlives this window.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Closing through the corner gives the same false result as releasing the OK button.
            this.DialogResult = false;
            MainPage.LabelSet.BackGround(this.MainClose, new System.Uri(@"pack://application:,,,/Resources/close_o.png"));
            
        }

        private void MainClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // close_d stays while the button is held; releasing puts back close_o, since the
            // pointer is still over the control.
            MainPage.LabelSet.BackGround(this.MainClose, new System.Uri(@"pack://application:,,,/Resources/close_d.png"));
        }
        #endregion 右上角關閉按鈕 End-------------------------------------------------------------------------------     

        #region OK按鈕 Start-----------------------------------------------------------------------------------------
        private void OK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
            // OK_Copy shows Text079 and follows the same image cycle as MainClose, with a brush
            // passed for each state.
            MainPage.LabelSet.BackGround(this.OK_Copy, new System.Uri(@"pack://application:,,,/Resources/Mbtm_o.png"), Color10);
            
        }

        private void OK_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.OK_Copy, new System.Uri(@"pack://application:,,,/Resources/Mbtm_n.png"), Color9);

        }

        private void OK_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(this.OK_Copy, new System.Uri(@"pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // This is the one place in the window that sets DialogResult to true; it closes the
            // dialog with the accepting answer.
            this.DialogResult = true;
            // The pressed image is kept, since the window is closing.
            MainPage.LabelSet.BackGround(this.OK_Copy, new System.Uri(@"pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }


        #endregion OK按鈕 End----------------------------------------------------------------------------------------


        private void MessageL_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            m = MainPage.ScaleForm.Scale();
            // The native handle exists only after the window has been created, which is why this
            // happens in Loaded rather than in the constructor.
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // SetWindowLong writes the value given as the whole extended style rather than adding
            // to the current one; tool windows are left out of the taskbar.
            MainPage.NativeMethods.SetWindowLong(handle, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
    
            // These read Language's current fields, so LanguageSelect must have run before this
            // window loads. In English, the title and OK_Copy both read "Update" and OK reads
            // "Later".
            TitleName.Content = MainPage.Language.Text104;
            this.MessageL1.Text = MainPage.Language.Text078;
            this.OK_Copy.Content = MainPage.Language.Text079;
            this.OK.Content = MainPage.Language.Text080;
            // Called last, once every caption has its text.
            MainPage.Functions.SetControl(Main.Children);
            
        }

        private void OK_MouseDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // For OK, MouseDown shows the pressed image, unlike OK_MouseDown, which only marks the
            // event handled.
            MainPage.LabelSet.BackGround(this.OK, new System.Uri(@"pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseEnter_1(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
            MainPage.LabelSet.BackGround(this.OK, new System.Uri(@"pack://application:,,,/Resources/Mbtm_o.png"), Color10);
        }

        private void OK_MouseLeave_1(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            MainPage.LabelSet.BackGround(this.OK, new System.Uri(@"pack://application:,,,/Resources/Mbtm_n.png"), Color9);

        }

        private void OK_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(this.OK, new System.Uri(@"pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }

        private void OK_MouseLeftButtonUp_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Releasing OK, captioned Text080, closes the dialog with false, the same result as
            // the corner button.
            this.DialogResult = false;
            MainPage.LabelSet.BackGround(this.OK, new System.Uri(@"pack://application:,,,/Resources/Mbtm_d.png"), Color11);
        }



    }
}
