/*
 * A tab page that removes itself from its parent when its close button is clicked; the parent must
 * be a TabControl, or the cast gives null and Remove throws.
 */
using System.Windows;
using System.Windows.Controls;


namespace RTMDemo.Frame.Controls
{
    public partial class PageContainer : TabItem
    {
        public PageContainer()
        {
            InitializeComponent();
        }

        private void CloseBTN_Click(object sender, RoutedEventArgs e)
        {
            TabControl tab = this.Parent as TabControl;
            tab.Items.Remove(this);
        }

        private void TabItem_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
