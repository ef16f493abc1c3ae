/*
 * Page that hosts a BoxTree inside the ScoViewBoxTree scroll viewer and, once the viewer loads,
 * scrolls it horizontally by half the tree's total width.
 */
using System.Windows;
using System.Windows.Controls;
using SyraTec.Silverlight.Frame.Client;
using RTMDemo.Frame.Controls;
using SyraTec.Silverlight.Frame.Controls;
using SyraTec.Silverlight.Frame.Common;
using System.Windows.Media.Effects;

namespace SyraTec.Silverlight.Frame.Pages.Sys
{
    public partial class DepartmentLE : BasePage
    {
        #region 属性与字段
        private BoxTree treeView;
        #endregion

        #region 构造函数
        public DepartmentLE()
        {
            InitializeComponent();

            // InitializeComponent must run first so ScoViewBoxTree is assigned before the tree is
            // placed in it.
            treeView = new BoxTree();
            ScoViewBoxTree.Content = treeView;
        }
        #endregion

        #region 事件方法区
        private void ScoViewBoxTree_Loaded(object sender, RoutedEventArgs e)
        {
            // A zero width skips scrolling, leaving the viewer at its default offset.
            if (treeView.totalWidth != 0)
            {
                ScoViewBoxTree.ScrollToHorizontalOffset(treeView.totalWidth / 2);
            }

        }
        #endregion
    }
}
