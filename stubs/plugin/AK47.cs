/*
 * Stand-in for a model's settings plug-in: the window type and the Windows_Set.Status type that
 * MainWindow loads by reflection from <M>\<M>.dll. The window shows which device and language it
 * was opened with, and holds one setting of its own, a check box, with a Save button. Changing the
 * setting leaves unsaved settings and Save stores them; SaveStatusF answers whether any are unsaved.
 * MainWindow creates a new Status for every question, so that state lives in static fields.
 */
using System.Windows;
using System.Windows.Controls;

namespace GLADIUS
{
    public class AK47 : Window
    {
        // The setting as the window holds it, and as Save last stored it.
        internal static bool Setting, Saved;

        public AK47(string MouseDevice, string HIDDevice, double Top, double Left, int Language)
        {
            Title = "Settings plug-in stand-in";
            this.Top = Top;
            this.Left = Left;
            Width = 420;
            Height = 200;
            CheckBox Box = new CheckBox { Content = "Setting", IsChecked = Setting, Margin = new Thickness(0, 8, 0, 8) };
            Box.Click += (s, e) => Setting = Box.IsChecked == true;
            Button Save = new Button { Content = "Save", Width = 80, HorizontalAlignment = HorizontalAlignment.Left };
            Save.Click += (s, e) => Saved = Setting;
            StackPanel Panel = new StackPanel { Margin = new Thickness(12) };
            Panel.Children.Add(new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                Text = "Settings plug-in stand-in\nDevice: " + MouseDevice + "\nHID device: " + HIDDevice + "\nLanguage: " + Language
            });
            Panel.Children.Add(Box);
            Panel.Children.Add(Save);
            Content = Panel;
        }
    }

    namespace Windows_Set
    {
        public class Status
        {
            // True while the window holds a changed setting that Save has not stored.
            public bool SaveStatusF()
            {
                return AK47.Setting != AK47.Saved;
            }
        }
    }
}
