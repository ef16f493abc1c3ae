/*
 * Code-behind for a navigation page that only loads its XAML content; its navigated-to override is
 * empty and does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace RTMDemo.Frame
{
    public partial class HiPage : Page
    {
        public HiPage()
        {
            InitializeComponent();
        }

        // 在此页被某一框架导航至时执行。
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
