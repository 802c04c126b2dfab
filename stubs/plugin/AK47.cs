/*
 * Stand-in for a model's settings plug-in: the window type and the Windows_Set.Status type that
 * MainWindow loads by reflection from <M>\<M>.dll. The window only shows which device and language
 * it was opened with; it holds no settings, so SaveStatusF answers false (nothing unsaved).
 */
using System.Windows;
using System.Windows.Controls;

namespace GLADIUS
{
    public class AK47 : Window
    {
        public AK47(string MouseDevice, string HIDDevice, double Top, double Left, int Language)
        {
            Title = "Settings plug-in stand-in";
            this.Top = Top;
            this.Left = Left;
            Width = 420;
            Height = 160;
            Content = new TextBlock
            {
                Margin = new Thickness(12),
                TextWrapping = TextWrapping.Wrap,
                Text = "Settings plug-in stand-in\nDevice: " + MouseDevice + "\nHID device: " + HIDDevice + "\nLanguage: " + Language
            };
        }
    }

    namespace Windows_Set
    {
        public class Status
        {
            public bool SaveStatusF()
            {
                return false;
            }
        }
    }
}
