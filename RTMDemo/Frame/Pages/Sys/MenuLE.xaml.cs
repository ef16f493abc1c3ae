/*
 * Maintains a two-level menu hierarchy drawn from the shared ViewUtility.AllMenu cache. On load it
 * builds a tree of top-level menus and their children, a parent-menu combo box and a combo box of
 * page type names found by reflection. Selecting a tree node binds a deep copy of that menu to the
 * form, so edits stay off the cached object until saved. The add, edit and delete buttons send
 * that copy through MenuService, and only when the call completes do they update AllMenu and call
 * Reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RTMDemo.Frame.Common;
using SyraTec.Silverlight.Frame.Client;
using SyraTec.Silverlight.Frame.Common;
using SyraTec.Silverlight.Frame.Pages;

namespace RTMDemo.Frame.Pages.Sys
{
    public partial class MenuLE : BasePage
    {
        public MenuLE()
        {
            InitializeComponent();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns early when the base page already reports IsLoaded, so a repeated Loaded
            // event does not rebuild the tree and combo boxes.
            if (IsLoaded)
                return;
            InitMenuTree();
            InitTypeCB();
        }

        private void InitTypeCB()
        {
            var asm = Application.Current.GetType().Assembly;
            var types =asm.GetTypes();
            // TrimStart removes any leading characters that appear in "RTMDemo.Frame.", not the
            // prefix as a whole. For example, "RTMDemo.Frame.Pages.Sys.MenuLE" becomes
            // "Pages.Sys.MenuLE" because trimming stops at the "P".
            var typeNames =
                types.Where(m => m.IsPublic
                &&m.FullName.StartsWith("RTMDemo.Frame.Pages")
                &&!m.FullName.EndsWith(".BasePage"))
                .Select(m => m.FullName.TrimStart("RTMDemo.Frame.".ToArray())).ToList();
            // The selection handler selects this same placeholder string when a menu has no Url.
            typeNames.Insert(0, "请选择");
            MenuUrlCB.ItemsSource = typeNames;
            MenuUrlCB.UpdateLayout();
            MenuUrlCB.SelectedIndex = 0;
        }

        private void InitParentMenu(IEnumerable<MenuM> tMenu)
        {
            var mlist = tMenu.ToList();
            // The placeholder's Guid.Empty Id becomes the ParentId when it is chosen, and
            // Guid.Empty is what marks a top-level menu.
            mlist.Insert(0, new MenuM { MenuName = "请选择", Id = Guid.Empty });
            TMenuCB.ItemsSource = mlist;
            TMenuCB.SelectedIndex = 0;
        }

        private void InitMenuTree()
        {
            // The query is deferred, so it is enumerated once by InitParentMenu and again by the
            // loop below.
            var tMenu = ViewUtility.AllMenu.Where(m => m.ParentId == Guid.Empty).OrderBy(m => m.OrderNum);
            InitParentMenu(tMenu);
            foreach (var tm in tMenu)
            {
                var trItem = new TreeViewItem() { Header = tm.MenuName, DataContext = tm };
                // The first top-level node starts out selected, and a copy of its menu fills the
                // form.
                if (MenuTV.Items.Count < 1)
                {
                    MenuFormG.DataContext = Utility.DeepCopy(tm);
                    trItem.IsSelected = true;
                }
                trItem.IsExpanded = true;
                MenuTV.Items.Add(trItem);

                // Only one level of children is added, so a menu nested deeper never appears in
                // the tree.
                var children = ViewUtility.AllMenu.Where(m => m.ParentId == tm.Id).OrderBy(m => m.OrderNum);
                foreach (var item in children)
                {
                    var childItem = new TreeViewItem() { Header = item.MenuName, DataContext = item };
                    trItem.Items.Add(childItem);
                }
            }
        }

        private void MenuTV_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = MenuTV.SelectedItem as TreeViewItem;
            var menuObj = item.DataContext as MenuM;
            var copyMenu = Utility.DeepCopy(menuObj);
            MenuFormG.DataContext = copyMenu;
            var pMenu = ViewUtility.AllMenu.Where(m => m.Id == menuObj.ParentId).FirstOrDefault();
            // The combo box holds the same instances as AllMenu, so a reference match selects the
            // parent. A top-level menu falls back to the placeholder at index 0.
            TMenuCB.SelectedItem = pMenu == null ? TMenuCB.Items.FirstOrDefault() : pMenu;
            MenuUrlCB.SelectedItem = string.IsNullOrEmpty(menuObj.Url) ? "请选择" : menuObj.Url;
        }

        private void AddBTN_Click(object sender, RoutedEventArgs e)
        {
            var obj = MenuFormG.DataContext as MenuM;
            if (FormHasError(MenuFormG))
            {
                ViewUtility.Alert("数据有误不能提交");
                return;
            }
            var proxy = new MenuService();
            // The Id is generated on the client and sent with the new menu.
            obj.Id = Guid.NewGuid();
            obj.ParentId = (TMenuCB.SelectedItem as MenuM).Id;
            proxy.Completed += (o, se) =>
            {
                ViewUtility.Alert("增加成功");
                ViewUtility.AllMenu.Add(obj);
                Reload();
            };
            proxy.AddMenu(obj);
        }

        private void EditBTN_Click(object sender, RoutedEventArgs e)
        {
            var obj = MenuFormG.DataContext as MenuM;
            if (FormHasError(MenuFormG))
            {
                ViewUtility.Alert("数据有误不能提交");
                return;
            }
            var proxy = new MenuService();
            obj.ParentId = (TMenuCB.SelectedItem as MenuM).Id;
            proxy.Completed += (o, se) =>
            {
                ViewUtility.Alert("修改成功");
                // The cached entry with the same Id is replaced by the edited copy.
                var oldObj = ViewUtility.AllMenu.Where(m => m.Id == obj.Id).FirstOrDefault();
                ViewUtility.AllMenu.Remove(oldObj);
                ViewUtility.AllMenu.Add(obj);
                Reload();
            };
            proxy.UpdateMenu(obj);
        }

        private void DelBTN_Click(object sender, RoutedEventArgs e)
        {
            // Only Cancel aborts, and any other answer proceeds with the delete.
            var selected = ViewUtility.Ask("确实要删除此菜单吗？");
            if (MessageBoxResult.Cancel == selected)
                return;
            var obj = MenuFormG.DataContext as MenuM;
            var proxy = new MenuService();
            proxy.Completed += (o, se) =>
            {
                ViewUtility.Alert("删除成功");
                var oldObj = ViewUtility.AllMenu.Where(m => m.Id == obj.Id).FirstOrDefault();
                ViewUtility.AllMenu.Remove(oldObj);
                Reload();
            };
            proxy.DelMenu(obj.Id);
        }
    }
}
