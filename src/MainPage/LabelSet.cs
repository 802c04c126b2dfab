/*
 * Applies an image loaded from a Uri as the background brush of several WPF controls and a window,
 * optionally also setting a text foreground brush, and holds two groups of static boolean flags
 * that Page_Select and Button_Select write. Each BackGround overload builds a fresh ImageBrush per
 * call, so no two controls share a brush instance. A null Source makes the BitmapImage constructor
 * throw ArgumentNullException, which every overload turns into a message box instead of letting it
 * propagate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace MainPage
{
    internal static class LabelSet
    {
        /// <summary>
        /// Unlike the other overloads, this one checks Control and Source itself, so a null Source
        /// leaves the background unchanged without a message box while LC can still apply. The
        /// foreground changes only when LC is given, because it defaults to null.
        /// </summary>
        internal static void BackGround(Label Control, Uri Source, SolidColorBrush LC = null)
        {
            ImageBrush Image = new ImageBrush();
            try
            {
                if (Control != null)
                {
                    if (Source != null)
                    {
                        Image.ImageSource = new BitmapImage(Source);
                        Control.Background = Image;
                    }
                    if (LC != null) { Control.Foreground = LC; }
                }
            }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(Window Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            // The brush is assigned only after the BitmapImage is built, so when the constructor
            // throws on a null Source the window keeps its previous background.
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException)
            {
                MessageBox.Show("Error", "Test");
            }
        }

        internal static void BackGround(Slider Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(ListBoxItem Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(ComboBox Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(RadioButton Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        /// <summary>
        /// Foreground is set after Background in the same try block, so a null Source skips both
        /// assignments and LC is not applied either.
        /// </summary>
        internal static void BackGround(TextBox Control, Uri Source, SolidColorBrush LC)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; Control.Foreground = LC; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(TextBox Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        internal static void BackGround(TextBlock Control, Uri Source)
        {
            ImageBrush Image = new ImageBrush();
            try { Image.ImageSource = new BitmapImage(Source); Control.Background = Image; }
            catch (ArgumentNullException) { MessageBox.Show("Error", "Test"); }
        }

        /// <summary>
        /// These are static, so one set of flags is shared by all callers in the process.
        /// </summary>
        internal static bool Page1S; internal static bool Page2S; internal static bool Page3S; internal static bool Page4S; internal static bool Page5S; internal static bool Page6S;
        /// <summary>
        /// Overwrites all six flags in one call, so callers pass the complete state each time;
        /// nothing here enforces that only one is true.
        /// </summary>
        internal static void Page_Select(bool P1, bool P2, bool P3, bool P4, bool P5, bool P6)
        {
            Page1S = P1; Page2S = P2; Page3S = P3;
            Page4S = P4; Page5S = P5; Page6S = P6;
        }

        internal static bool B1C; internal static bool B2C; internal static bool B3C; internal static bool B4C;
        internal static bool B5C; internal static bool B6C; internal static bool B7C; internal static bool B8C;
        /// <summary>
        /// Same pattern for eight flags: every call replaces all of them, e.g. Button_Select(true,
        /// false, false, false, false, false, false, false) sets B1C and clears B2C through B8C.
        /// </summary>
        internal static void Button_Select(bool P1, bool P2, bool P3, bool P4, bool P5, bool P6, bool P7, bool P8)
        {
            B1C = P1; B2C = P2; B3C = P3; B4C = P4; B5C = P5; B6C = P6; B7C = P7; B8C = P8;
        }
    }
}
