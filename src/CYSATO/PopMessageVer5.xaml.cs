/*
 * Modal dialog that reports its answer through DialogResult. Releasing the left button on OK sets
 * true, and releasing it on MainClose sets false. Either one closes a window opened with
 * ShowDialog and becomes that call's return value. The MouseDown handlers mark the press handled,
 * while the Enter, Leave and ButtonDown handlers have empty bodies. Window_Loaded applies the
 * language text to Main's children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;
namespace CYSATO
{
    /// <summary>
    /// PopMessageVer5.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer5 : Window
    {
        System.Windows.Media.Matrix m;
        System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        System.Windows.Media.SolidColorBrush Color2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        System.Windows.Media.SolidColorBrush Color3 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        System.Windows.Media.SolidColorBrush Color4 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        System.Windows.Media.SolidColorBrush Color5 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        System.Windows.Media.SolidColorBrush Color6 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        System.Windows.Media.SolidColorBrush Color7 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        System.Windows.Media.SolidColorBrush Color8 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        System.Windows.Media.SolidColorBrush Color9 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        System.Windows.Media.SolidColorBrush Color10 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));
        System.Windows.Media.SolidColorBrush Color11 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        System.Windows.Media.SolidColorBrush Color12 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));
        public PopMessageVer5()
        {
            this.InitializeComponent();
        }
        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {   
        }
        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {    
        }
        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it does not travel on to parent elements.
            e.Handled = true;
        }
        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult works only on a window opened with ShowDialog, where it also
            // closes the dialog; on a window opened another way, WPF throws
            // InvalidOperationException.
            DialogResult = false;
        }
        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same handling as MainClose_MouseDown: the press stops here.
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
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // True makes ShowDialog return true; the window closes through the same setter.
            DialogResult = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region #Language
            // Same call order as the MacroSettingPage constructor, run here on Loaded instead.
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();
            #endregion
        }
    }
}
