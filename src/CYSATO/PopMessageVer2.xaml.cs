/*
 * A modal dialog that shows one message. The caller passes the text to the constructor, which
 * writes it into MessageL after InitializeComponent has created that element. On load it runs the
 * same Lan.Language sequence over Main's children as the other pop-up windows. The OK mouse-up
 * handler and the OK_Copy click handler both set DialogResult to true, so either one closes the
 * window and ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lan;

namespace CYSATO
{
    /// <summary>
    /// PopMessageVer2.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer2 : Window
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
        public PopMessageVer2(string Message)
        {
            InitializeComponent();
            // This has to come after InitializeComponent, because MessageL is only assigned when
            // the XAML is loaded.
            this.MessageL.Text = Message;
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This handles MouseLeftButtonUp rather than Click, so the dialog closes when the left
            // button is released over OK.
            DialogResult = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Same order as the other pop-up windows: LanguageSelect(1033, false), PathText,
            // LanguageSelect(0, true), SetText over Main.Children, then PathText.
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();
        }

        private void OK_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Gives the same result as releasing the mouse over OK.
            DialogResult = true;
        }
    }
}
