/*
 * Shows a localized modal message window whose buttons only set the dialog result: OK_Copy returns
 * true, while OK and the close button return false. The window's text is applied through the
 * language helper when the message label loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for PopMessageVer4_Claymore.xaml
    /// </summary>
    public partial class PopMessageVer4_Claymore : Window
    {
        private Matrix m;
        private System.Windows.Media.SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        private System.Windows.Media.SolidColorBrush Color2 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        private System.Windows.Media.SolidColorBrush Color3 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        private System.Windows.Media.SolidColorBrush Color4 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        private System.Windows.Media.SolidColorBrush Color5 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color6 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color7 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        private System.Windows.Media.SolidColorBrush Color8 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        private System.Windows.Media.SolidColorBrush Color9 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        private System.Windows.Media.SolidColorBrush Color10 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));
        private System.Windows.Media.SolidColorBrush Color11 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        private System.Windows.Media.SolidColorBrush Color12 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));

        public PopMessageVer4_Claymore()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the same language-selection sequence as the download window and applies the chosen
        /// texts to the children of Main.
        /// </summary>
        private void MessageL_Loaded(object sender, RoutedEventArgs e)
        {
            //### MUI
            CYSATO.Lan.Language.LanguageSelect(1033, false);
            CYSATO.Lan.Language.PathText();
            CYSATO.Lan.Language.LanguageSelect(0, true);
            CYSATO.Lan.Language.SetText(Main.Children);
            CYSATO.Lan.Language.PathText();
        }

        private void MainClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and hands this
            // value back to the caller.
            DialogResult = false;
        }

        private void OK_Copy_Click(object sender, RoutedEventArgs e)
        {
            // The only button that reports acceptance.
            DialogResult = true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Returns false just like the close button, so the caller cannot tell these two
            // choices apart.
            DialogResult = false;
        }

    }
}
