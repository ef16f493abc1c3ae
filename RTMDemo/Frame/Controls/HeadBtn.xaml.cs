/*
 * Hover highlight: pointer entry paints btn's background opaque light gray, and pointer exit makes
 * it transparent again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace RTMDemo.Frame.Controls
{
    public partial class HeadBtn : UserControl
    {
        public HeadBtn()
        {
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Alpha 255 means fully opaque; equal channels of 180 give a neutral gray.
            Color c = Color.FromArgb(255, 180, 180, 180);
            this.btn.Background = new SolidColorBrush(c);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Transparent lets whatever lies beneath show through.
            this.btn.Background = new SolidColorBrush(Colors.Transparent);
        }
    }
}
