/*
 * Menu maintenance page over the cached list ViewUtility.AllMenu and MenuService. The first load
 * builds a two-level tree from the cache and fills the parent and URL combos. Selecting a node
 * binds a deep copy of its menu to the form. Add, edit and delete send that copy to the service
 * and, once Completed fires, patch the cache and call Reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SyraTec.Silverlight.Frame.Client;
using System;
using SyraTec.Silverlight.Frame.Common;
using RTMDemo.Frame.Common;
namespace SyraTec.Silverlight.Frame.Pages.Sys
{
    public partial class MenuLE : BasePage
    {
        public MenuLE()
        {
            InitializeComponent();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

            // Skips setup when IsLoaded is already true; InitMenuTree appends to MenuTV without
            // clearing it, so a second run would duplicate nodes.
            if (IsLoaded)
            {
                return;
            }
            InitMenuTree();
            InitTypeCB();
        }

        private void InitTypeCB()
        {
            // Candidates are the public types under the Pages namespace in the application's
            // assembly, minus BasePage.
            var pageTypes = Application.Current.GetType().Assembly.GetTypes().Where(m => m.IsPublic && m.FullName.StartsWith("SyraTec.Silverlight.Frame.Pages") && !m.FullName.EndsWith(".BasePage") );
            // TrimStart strips any leading characters found in this set, not the exact prefix. It
            // stops at "P", which is not in the set, so
            // "SyraTec.Silverlight.Frame.Pages.Sys.MenuLE" becomes "Pages.Sys.MenuLE".
            var cbList = pageTypes.Select(m => m.FullName.TrimStart("SyraTec.Silverlight.Frame.".ToArray())).ToList();
            // SelectedIndex 0 then shows this placeholder, which the selection handler also picks
            // for menus without a Url.
            cbList.Insert(0, "请选择");
            this.MenuUrlCB.ItemsSource = cbList;
            this.MenuUrlCB.UpdateLayout();
            this.MenuUrlCB.SelectedIndex = 0;
        }

        private void InitParentMenu(IEnumerable<MenuM> tMenu)
        {
            var tList = tMenu.ToList();
            // Its Guid.Empty Id means saving with the placeholder chosen gives a ParentId of
            // Guid.Empty, which InitMenuTree treats as top-level.
            tList.Insert(0, new MenuM { MenuName = "请选择", Id = Guid.Empty });
            this.TMenuCB.ItemsSource = tList;
            this.TMenuCB.SelectedIndex = 0;
        }

        private void InitMenuTree()
        {
            //设置父节点菜单
            var pTMenu = ViewUtility.AllMenu.Where(m => m.ParentId == Guid.Empty).OrderBy(m => m.OrderNum);
            InitParentMenu(pTMenu);
            // Only top-level menus and their direct children are added, so deeper menus never
            // appear in the tree.
            foreach (var tm in pTMenu)
            {
                var rootTM = new TreeViewItem();
                rootTM.Header = tm.MenuName;
                rootTM.DataContext = tm;
                // Only the first root added is selected, and its deep copy starts in the form.
                if (this.MenuTV.Items.Count < 1)
                {
                    this.MenuFormG.DataContext = Utility.DeepCopy(tm);
                    rootTM.IsSelected = true;
                }
                rootTM.IsExpanded = true;
                this.MenuTV.Items.Add(rootTM);
                var childTMs = ViewUtility.AllMenu.Where(m=>m.ParentId== tm.Id).OrderBy(m => m.OrderNum);
                foreach (var ctm in childTMs)
                {
                    var tvItem = new TreeViewItem();
                    tvItem.Header = ctm.MenuName;
                    tvItem.DataContext = ctm;
                    rootTM.Items.Add(tvItem);
                }
            }
        }

        private void MenuTV_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            var item = this.MenuTV.SelectedItem as TreeViewItem;
            var menuObj = item.DataContext as MenuM;
            // Binding a deep copy leaves the cached AllMenu entry untouched until a save
            // completes.
            var menuObjNew = (MenuM)Utility.DeepCopy(menuObj);
            this.MenuFormG.DataContext = menuObjNew;
            var tm = ViewUtility.AllMenu.Where(m => m.Id == menuObj.ParentId).FirstOrDefault();
            // For a top-level parent the lookup returns the same instance TMenuCB holds, so
            // selection matches by reference; when no menu has that Id, the placeholder is chosen.
            this.TMenuCB.SelectedItem = tm == null ? this.TMenuCB.Items.FirstOrDefault() : tm;
            // The items are strings, so a Url shows only if it equals a trimmed type name.
            this.MenuUrlCB.SelectedItem = string.IsNullOrEmpty(menuObj.Url) ? "请选择" : menuObj.Url;
        }

        private void AddBTN_Click(object sender, RoutedEventArgs e)
        {
            var obj = this.MenuFormG.DataContext as MenuM;
            if (this.FormHasError(this.MenuFormG))
            {
                ViewUtility.Alert("数据有误不能提交");
                return;
            }
            var srv = new MenuService();
            // A fresh Guid replaces the Id copied from the selected node, so the add does not
            // reuse that node's Id.
            obj.Id = Guid.NewGuid();
            obj.ParentId = (this.TMenuCB.SelectedItem as MenuM).Id;
            srv.Completed += (o, se) =>
            {
                ViewUtility.Alert("增加成功");
                ViewUtility.AllMenu.Add(obj);
                this.Reload();
            };
            srv.AddMenu(obj);
        }

        private void EditBTN_Click(object sender, RoutedEventArgs e)
        {
            var obj = this.MenuFormG.DataContext as MenuM;
            if (this.FormHasError(this.MenuFormG))
            {
                ViewUtility.Alert("数据有误不能提交");
                return;
            }
            var srv = new MenuService();
            obj.ParentId = (this.TMenuCB.SelectedItem as MenuM).Id;
            srv.Completed += (o, se) =>
            {
                ViewUtility.Alert("修改成功");
                // The cached entry with the same Id is swapped for the edited copy.
                var oldMenu = ViewUtility.AllMenu.Where(m => m.Id == obj.Id).FirstOrDefault();
                ViewUtility.AllMenu.Remove(oldMenu);
                ViewUtility.AllMenu.Add(obj);
                this.Reload();
            };
            srv.UpdateMenu(obj);
        }

        private void DelBTN_Click(object sender, RoutedEventArgs e)
        {
            var ar=   ViewUtility.Ask("确实要删除此菜单吗？");
            // Only Cancel aborts; any other answer deletes the menu shown in the form.
            if(MessageBoxResult.Cancel== ar)
            {
                return;
            }
            var obj = this.MenuFormG.DataContext as MenuM;
            var srv = new MenuService();
            srv.Completed += (o, se) =>
            {
                ViewUtility.Alert("删除成功");
                var oldMenu = ViewUtility.AllMenu.Where(m => m.Id == obj.Id).FirstOrDefault();
                ViewUtility.AllMenu.Remove(oldMenu);
                this.Reload();
            };
            srv.DelMenu(obj.Id);
        }
    }
}
