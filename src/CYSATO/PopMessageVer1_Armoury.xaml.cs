/*
 * Shows a modal notice that a software or firmware update could not be done, with the type chosen
 * by the constructor argument. On load it runs the shared language setup over the Main panel's
 * children. It then makes sure the application's registry key exists under the current user's
 * Software key, reads the stored Language number and uses it to translate the message and title.
 * The close button ends the dialog with false and OK ends it with true, which the caller receives
 * from ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;

using Microsoft.Win32;

using Spatha;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for PopMessageVer1_Armoury.xaml
    /// </summary>
    public partial class PopMessageVer1_Armoury : Window
    {

        /// <summary>
        /// These are the values for the constructor's iType. Window_Loaded tests only for
        /// UPDATE_TYPE_SW, so any other number gets the firmware sentence.
        /// </summary>
        public const int UPDATE_TYPE_SW = 0;
        public const int UPDATE_TYPE_FW = 1;


        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));

        SolidColorBrush Color6 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        SolidColorBrush Color9 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));

        SolidColorBrush Color11 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));

        System.Windows.Media.Matrix m;

        int m_iType;

        public PopMessageVer1_Armoury(int iType)
        {
            InitializeComponent();
            m_iType = iType;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // load resource 
            Lan.Language.LanguageSelect(1033, false);
            // Before this call, language 1033 (the Windows locale ID for US English) is selected.
            // The calls then switch to language 0 with the flag set and apply the text to Main's
            // children, in the same order in every dialog here.
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);

            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();


            // CreateSubKey opens a key that exists and creates one that doesn't, so these chains
            // make sure the nested key is there before the third chain opens it. OpenSubKey
            // returns null for a missing key, which would make the next call throw.
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.CurrentUser;
            registry = registry.OpenSubKey("Software", true);
            registry = registry.CreateSubKey("BRIVERIA");

            registry = Microsoft.Win32.Registry.CurrentUser;
            registry = registry.OpenSubKey("Software", true);
            registry = registry.OpenSubKey("BRIVERIA", true);
            registry = registry.CreateSubKey("ELVAVEL Armoury");

            registry = Microsoft.Win32.Registry.CurrentUser;
            registry = registry.OpenSubKey("Software", true);
            registry = registry.OpenSubKey("BRIVERIA", true);
            registry = registry.OpenSubKey("ELVAVEL Armoury", true);

            // If Language was never written, GetValue returns null and ToString throws. A
            // non-numeric value makes Convert.ToInt32 throw FormatException.
            int iLang = Convert.ToInt32(registry.GetValue("Language").ToString());


            if (m_iType == UPDATE_TYPE_SW)
                MessageL.Text = MultiLang.getInstance().getLanguageString(iLang, "We are unble to update your software. Please check if your internet is connected, then click TRY AGAIN.");
            else
                MessageL.Text = MultiLang.getInstance().getLanguageString(iLang, "We are unble to update your firmware. Please check if your internet is connected, then click TRY AGAIN.");

            TitleName.Content = MultiLang.getInstance().getLanguageString(iLang, "Unable to update");
        }

        private void MainClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and becomes its return
            // value. On a window opened with Show it throws InvalidOperationException.
            this.DialogResult = false;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

    }

}
