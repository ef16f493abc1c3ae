/*
 * A page that shows a BoxTree inside a scroll viewer.
 */
using System.Windows;
using System.Windows.Controls;
using RTMDemo.Frame.Controls;
using SyraTec.Silverlight.Frame.Pages;


namespace RTMDemo.Frame.Pages.Sys
{
    public partial class DepartmentLE : BasePage
    {
        BoxTree treeView;

        public DepartmentLE()
        {
            InitializeComponent();
            treeView = new BoxTree();
            ScoViewBoxTree.Content = treeView;
        }

        private void ScoViewBoxTree_Loaded(object sender, RoutedEventArgs e)
        {
            // totalWidth stays 0 until the tree's Refresh has run; once it is set, the view
            // scrolls to half of it.
            if (treeView.totalWidth != 0)
            {
                ScoViewBoxTree.ScrollToHorizontalOffset(treeView.totalWidth / 2);
            }
        }
    }
}
