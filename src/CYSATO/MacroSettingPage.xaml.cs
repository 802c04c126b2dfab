/*
 * Settings window for how a recorded macro is replayed: the delay between steps and how many times
 * it loops. Every handler writes straight into static fields on Macro.Macro (WithDelay,
 * FixMacroTime, LoopTimes), so a value takes effect as soon as an option is checked or text
 * changes, and OK only patches an empty delay box before closing. The constructor stores the
 * caller's position and applies language text. Window_Loaded places the window relative to that
 * position and checks the default options. KeyIn holds a fixed delay of up to five digits, and
 * KeyIn1 holds a loop count from 1 to 254.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO.Ports;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Xml.Linq;
namespace CYSATO
{
    /// <summary>
    /// MacroSettingPage.xaml 的互動邏輯
    /// </summary>
    public partial class MacroSettingPage :Window
    {
        System.Windows.Media.Matrix m;
        /// <summary>
        /// X and Y keep the Left and Top passed to the constructor so that Window_Loaded can offset
        /// from them.
        /// </summary>
        double X;
        double Y;
        System.Windows.Media.SolidColorBrush Color7 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        public MacroSettingPage(double Top, double Left)
        {
            InitializeComponent();
            X=Left;
            Y=Top;
              #region #Language
            // The language calls run right after InitializeComponent so that Main's children
            // already exist for SetText; PopMessageVer5 uses the same order in its Window_Loaded.
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();
            #endregion
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fixed offsets from the given position, e.g. Top 100 and Left 200 open the window at
            // 261, 917.
            Top = Y + 161;
            Left = X + 717;
            //Repeat
            withtime1.IsChecked = true;
            //Circle
            LO.IsChecked = true;
        }
        #region ▼ Keyboard Event
        private void KeyIn_TextChanged(object sender, TextChangedEventArgs e)
        {           
            // Five characters cap the fixed delay at 99999, which also keeps Convert.ToInt32 from
            // overflowing.
            if (KeyIn.Text.Length > 5)
                KeyIn.Text = KeyIn.Text.Remove(5);            
            try
            {
                // Empty or non-numeric text, such as a cleared box, makes Convert.ToInt32 throw
                // and falls to the catch below.
                int i = Convert.ToInt32(KeyIn.Text);
                // "0" marks the recorded-delay mode, so a typed 0 becomes the shortest fixed delay.
                if (i < 1)
                    KeyIn.Text = "1";
                Macro.Macro.FixMacroTime = KeyIn.Text;
            }
            catch (SystemException)
            {
                // Assigning Text raises TextChanged again, which then parses "1" and stores it on
                // its own.
                KeyIn.Text = "1";
                Macro.Macro.FixMacroTime = "1";
            }
        }
        private void KeyIn_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Key value is tested, so any main-row or number-pad digit key passes and
            // other keys are swallowed.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Repeat CheckBox
        private void nodelay_Checked(object sender, RoutedEventArgs e)
        {
                // Only WithDelay changes; FixMacroTime keeps whatever the last delay option
                // stored.
                Macro.Macro.WithDelay = false;          
        }
        private void withtime2_Checked(object sender, RoutedEventArgs e)
        {
                Macro.Macro.WithDelay = true;
                KeyIn.IsEnabled = true;
                KeyIn.IsHitTestVisible = true;
                // Copies the box's current text, so switching back to fixed mode reuses the last
                // typed delay without a new edit.
                Macro.Macro.FixMacroTime = KeyIn.Text;
        }
        private void withtime2_Unchecked(object sender, RoutedEventArgs e)
        {
                // Locks the box when another repeat option is chosen; its text and FixMacroTime
                // are left unchanged.
                KeyIn.IsEnabled = false;
                KeyIn.IsHitTestVisible = false;

        }
        private void withtime1_Checked(object sender, RoutedEventArgs e)
        {
                Macro.Macro.WithDelay = true;
                // WithDelay is true here as well, so this "0" is what separates this mode from
                // withtime2.
                Macro.Macro.FixMacroTime = "0";
        }
        private void Arrow_MouseEnter(object sender, MouseEventArgs e)
        {
            // The override is global and stays until Arrow_B_MouseLeave resets it.
            Mouse.OverrideCursor = Cursors.Hand;
        }
        #endregion
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The assignment goes through KeyIn_TextChanged, which also stores "1" in FixMacroTime
            // before the window closes.
            if (withtime2.IsChecked == true && KeyIn.Text == "")
                KeyIn.Text = "1";


            Close();
        }
        #region Times CheckBox
        private void LC_Checked(object sender, RoutedEventArgs e)
        {
            // 0 is the endless value, which is why the KeyIn1 box never keeps it.
            Macro.Macro.LoopTimes = 0;
        }
        private void LT_Checked(object sender, RoutedEventArgs e)//N~254
        {
            KeyIn1.IsEnabled = true;
            KeyIn1.IsHitTestVisible = true;
            // Reads the box as it stands, so re-selecting this option restores the last entered
            // count.
            Macro.Macro.LoopTimes = Convert.ToInt32(KeyIn1.Text);
        }
        private void LO_Checked(object sender, RoutedEventArgs e)//1
        {
            // Checked by Window_Loaded, making a single pass the default.
            Macro.Macro.LoopTimes = 1;

        }
        #endregion
        #region Times KeyIn
        private void KeyIn1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (KeyIn1.Text.Length > 3)
                KeyIn1.Text = KeyIn1.Text.Remove(3);            
            try
            {
                // Three digits allow up to 999, so values are capped at 254, and 0, which means
                // endless, is raised to 1. The changed text re-enters this handler and is stored
                // on that pass.
                if (Convert.ToInt32(KeyIn1.Text) > 254)
                {
                    KeyIn1.Text = "254";
                }
                else if (Convert.ToInt32(KeyIn1.Text) < 1)
                {
                    KeyIn1.Text = "1";
                }
                else
                {
                    Macro.Macro.LoopTimes = Convert.ToInt32(KeyIn1.Text);
                }
            }
            catch (SystemException)
            {
                // Unparsable text falls back to 2, not to 1 as in KeyIn. LoopTimes is set directly
                // here as well as on the re-entered pass.
                KeyIn1.Text = "2";
                Macro.Macro.LoopTimes = 2;
            }
           
        }
        private void LT_Unchecked(object sender, RoutedEventArgs e)
        {                 
            // LoopTimes is left as is; the option checked next overwrites it.
            KeyIn1.IsEnabled = false;
            KeyIn1.IsHitTestVisible = false;
        }
        #endregion

        private void Arrow_B_MouseLeave(object sender, MouseEventArgs e)
        {
            // Null clears the global cursor set in Arrow_MouseEnter, so elements show their own
            // cursors again.
            Mouse.OverrideCursor = null;
        }
       
    }
}
