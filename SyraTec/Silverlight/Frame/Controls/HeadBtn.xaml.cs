/*
 * Header button that highlights on hover: mouse enter paints the inner btn a solid gray and mouse
 * leave sets it back to transparent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SyraTec.Silverlight.Frame.Controls
{
    public partial class HeadBtn : UserControl
    {
        public HeadBtn()
        {
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Alpha 255 keeps the gray fully opaque; equal channels of 180 make it neutral.
            var c = Color.FromArgb(255,180, 180, 180);
            this.btn.Background = new SolidColorBrush(c);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.btn.Background = new SolidColorBrush(Colors.Transparent);
        }
    }
}
