/*
 * Backs a spinner that keeps a colour component between 0 and 255 in the TbColor text box, with
 * its label shown in TbColorName. The text box is the only state. setValue and getValue clamp and
 * rewrite it, while the up and down buttons and the mouse wheel step it by one. The stepping code
 * parses the text with Convert.ToInt32, so it first lets getValue turn typed text into an integer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        private const int MAX = 255;
        private const int MIN = 0;
        public bool bDoNotTriggerTextChange;

        public NumericUpDown()
        {
            InitializeComponent();
        }

        public void setColorName(string strColorName)
        {
            TbColorName.Text = strColorName;
        }

        /// <summary>
        /// Clamps into range before writing: setValue(300) shows "255" and setValue(-5) shows "0".
        /// </summary>
        public void setValue(int iValue)
        {
            if (iValue <= MIN)
            {
                TbColor.Text = MIN.ToString();
            }
            else if (iValue >= MAX)
            {
                this.TbColor.Text = MAX.ToString();
            }
            else
            {
                this.TbColor.Text = iValue.ToString();
            }
        }

        /// <summary>
        /// Has a side effect: the text box is rewritten with the clamped value. For example, "abc"
        /// becomes "0" and returns 0, and "300" becomes "255" and returns 255. Text too large for
        /// an int fails TryParse and also becomes 0.
        /// </summary>
        public int getValue()
        {
            int iValue = 0;
            bool bResult = Int32.TryParse(TbColor.Text,out iValue);
            if (bResult == false)
            {
                TbColor.ScrollToEnd();
                setValue(0);
                return 0;
            }
            else
            {
                TbColor.ScrollToEnd();
                setValue(iValue);
            }
            
            // After setValue the text is already between 0 and 255, so these branches only re-read
            // it and return the matching bound or value.
            if (Convert.ToInt32(TbColor.Text) <= MIN)
            {
                TbColor.ScrollToEnd();
                setValue(MIN);
                return 0;
            }
            else if (Convert.ToInt32(TbColor.Text) >= MAX)
            {
                TbColor.ScrollToEnd();
                setValue(MAX);
                return MAX;
            }
            else
            {
                return Convert.ToInt32(TbColor.Text);
            }
        }

        /// <summary>
        /// Wheel up adds one and wheel down subtracts one; each direction stops only at the bound
        /// it moves toward.
        /// </summary>
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            getValue();
            if (e.Delta > 0)
            {
                if (Convert.ToInt32(TbColor.Text) >= MAX)
                {
                    return;
                }
                else
                {
                    TbColor.Text = (Convert.ToInt32(TbColor.Text) + 1).ToString();
                }

            }
            else
            {
                if (Convert.ToInt32(TbColor.Text) <= MIN)
                {
                    return;
                }
                else
                {
                    TbColor.Text = (Convert.ToInt32(TbColor.Text) - 1).ToString();
                }
            }
        }

        /// <summary>
        /// Serves both buttons' Click, because a handler taking EventArgs accepts the
        /// RoutedEventArgs that Click supplies. The step is applied first and then clamped, so
        /// "255" plus up gives 256, which is written back as "255".
        /// </summary>
        public void OnClick(object sender, EventArgs e)    
        {
            getValue();
            if (sender == BtnUp)
            {
                TbColor.Text = (Convert.ToInt32(TbColor.Text) + 1).ToString();
            }
            else if (sender == BtnDown)
            {
                TbColor.Text = (Convert.ToInt32(TbColor.Text) - 1).ToString();
            }
            if (Convert.ToInt32(TbColor.Text) <= MIN)
            {
                TbColor.Text = MIN.ToString();
            }
            if (Convert.ToInt32(TbColor.Text) >= MAX)
            {
                TbColor.Text = MAX.ToString();
            }
        }



    }
}
