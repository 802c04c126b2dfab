/*
 * Shows a borderless confirmation dialog: OK closes it with a true result and the close button
 * closes it with false. The caller must open it with ShowDialog, because both results are reported
 * by setting DialogResult, and WPF throws InvalidOperationException when that is set on a window
 * opened with Show. On load the window runs a fixed sequence of Lan.Language calls that includes
 * SetText over the children of the Main grid, so the dialog's visible texts are set at load rather
 * than fixed in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for PopMessageVer5_Claymore.xaml
    /// </summary>
    public partial class PopMessageVer5_Claymore : System.Windows.Window
    {
        private System.Windows.Media.Matrix m;

        private System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        private System.Windows.Media.SolidColorBrush Color2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        private System.Windows.Media.SolidColorBrush Color3 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        private System.Windows.Media.SolidColorBrush Color4 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        private System.Windows.Media.SolidColorBrush Color5 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color6 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color7 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        private System.Windows.Media.SolidColorBrush Color8 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        private System.Windows.Media.SolidColorBrush Color9 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        private System.Windows.Media.SolidColorBrush Color10 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));
        private System.Windows.Media.SolidColorBrush Color11 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        private System.Windows.Media.SolidColorBrush Color12 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));

        public PopMessageVer5_Claymore()
        {
            InitializeComponent();
        }
        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Marks the press handled so this bubbling MouseDown event goes no further up to the Main
        /// grid or the window.
        /// </summary>
        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The dialog ends on release, not on press; setting DialogResult to false closes the
        /// window and makes ShowDialog return false.
        /// </summary>
        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// As with the close button, this stops the press from bubbling up to the grid and the
        /// window.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the window and makes ShowDialog return true to the
        /// caller.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Keeps this order: 1033 (the same value as the 0x409 English case in MultiLang) is
        /// selected with false before the first PathText, then 0 is selected with true before
        /// SetText walks Main.Children, and PathText runs once more at the end.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();
        }

    }
}
