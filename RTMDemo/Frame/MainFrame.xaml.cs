/*
 * Hosts the application shell: a login dialog comes first, and only once it succeeds are the
 * welcome tab and the menus loaded. Menus come back from MenuService asynchronously and are stored
 * in ViewUtility.AllMenu, which the top buttons and the left panel both read later. Root menus
 * become top buttons; clicking one lists its child menus in the left panel, and picking a child
 * opens its page in a tab, or reselects the tab that already holds a page of that type. The
 * remaining handlers close tabs or hand control back to the host web page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using RTMDemo.Frame.Common;
using System.Json;
using SyraTec.Silverlight.Frame.Client;
using SyraTec.Silverlight.Frame.Common;
using RTMDemo.Frame.Controls;
using System.Windows.Media;


namespace RTMDemo.Frame
{
    public partial class MainFrame : UserControl
    {
        public MainFrame()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainFrame_Loaded);
        }
        /// <summary>
        /// Runs when the control is loaded, so the dialog is shown over a shell that is already on
        /// screen.
        /// </summary>
        void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            LoginForm form = new LoginForm();
            // Pages and menus load only after the dialog closes with DialogResult true (OK).
            form.Closed += (o, ce) =>
            {
                if (form.DialogResult != true)
                    return;
                HiPage hi = new HiPage();
                Init(hi,"欢迎");
                InitMenu();
            };
            form.Show();
        }

        

        private void InitMenu() 
        {
            // Completed is hooked before GetAllMenu is called, so the result cannot arrive before
            // a handler is attached.
            MenuService ms = new MenuService();
            ms.Completed += (object o, ServiceEventArgs re) => 
            {
                List<MenuM> allMenus = re.Result as List<MenuM>;
                // Later clicks on top buttons and the left panel read this shared list, so the top
                // menu must not be built until it is set.
                ViewUtility.AllMenu = allMenus;
                InitTopMenu();
            };
            ms.GetAllMenu();
        }

        /// <summary>
        /// 最上方菜单在这加载
        /// </summary>
        private void InitTopMenu()
        {
            // Roots are the entries whose ParentId is Guid.Empty. Each is inserted at index 2 in
            // descending OrderNum, which leaves the first two children in front and lists the
            // roots in ascending order: for OrderNum 3, 2, 1 the row becomes 1, 2, 3.
            foreach (var tMenu in ViewUtility.AllMenu.Where(m => m.ParentId == Guid.Empty).OrderByDescending(m => m.OrderNum)) 
            {
                HeadBtn topM = new HeadBtn();
                topM.DataContext = tMenu;
                topM.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(topM_MouseLeftButtonUp);

                this.TopMenuS.Children.Insert(2, topM);
            }
        }

        /// <summary>
        /// 点击topmenu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void topM_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HeadBtn hbt = sender as HeadBtn;
            var tMenu = hbt.DataContext as MenuM;
            this.lblMenuText.Content = tMenu.MenuName;

            // The query is lazy, so it runs against AllMenu when the panel enumerates it, and
            // children come out in ascending OrderNum.
            var childMenus = from m in ViewUtility.AllMenu
                             where m.ParentId == tMenu.Id
                             orderby m.OrderNum
                             select m;

            this.left_panel.ItemsSource = childMenus;
        }

        void left_panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MenuM mm = this.left_panel.SelectedItem as MenuM;
            if (mm == null)
            {
                return;
            }
            // The page type name is "RTMDemo.Frame." plus the menu's Url. For example, Url
            // "Sys.UserPage" gives "RTMDemo.Frame.Sys.UserPage", and an empty Url falls back to
            // HiPage.
            string url = string.Format("RTMDemo.Frame.{0}", !string.IsNullOrEmpty(mm.Url) ? mm.Url : "HiPage");

            foreach (object o in this.tbControl.Items)
            {
                TabItem ti = o as TabItem;
                if (ti.Content == null)
                {
                    continue;
                }
                // An existing tab is reused when its content's full type name matches, so each
                // page type gets at most one tab.
                string typeName = ti.Content.GetType().FullName;
                if (typeName.Equals(url))
                {
                    tbControl.SelectedItem = ti;
                    return;
                }
            }
            // The handler is detached while the new tab is built and selected, so selection
            // changes raised meanwhile do not re-enter this method.
            this.left_panel.SelectionChanged -= left_panel_SelectionChanged;
            object page =
                App.Current.GetType().Assembly.CreateInstance(url);
            PageContainer pageItem = new PageContainer();
            pageItem.Header = mm.MenuName;
            pageItem.DataContext = mm;
            pageItem.Content = page;

            this.tbControl.Items.Add(pageItem);
            this.tbControl.SelectedItem = pageItem;
            this.left_panel.SelectionChanged += left_panel_SelectionChanged;

        }

        private void CloseTabBtnClick(object sender, RoutedEventArgs e)
        {
            DependencyObject dep =
                      (DependencyObject)e.OriginalSource;
            // Walks up the visual tree from the clicked element to the TabItem that contains the
            // close button.
            while (!(dep is TabItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            this.tbControl.Items.Remove(dep);

        }

        private void CloseAllClick(object sender, RoutedEventArgs e)
        {
            this.tbControl.Items.Clear();
        }

        /// <summary>
        /// Unlike menu pages, which are matched by type, tabs opened here are matched by header
        /// text.
        /// </summary>
        public void Init(UserControl userctl, string title)
        {
            TabItem ti = new TabItem();
            ti.Content = userctl;
            ti.Header = title;
            var tabStyle = (Style)this.Resources["tabItem"];
            ti.Style = tabStyle;
            foreach (object o in this.tbControl.Items)
            {
                TabItem tti = o as TabItem;

                if (tti.Header.Equals(ti.Header))
                {
                    tbControl.SelectedItem = tti;
                    return;
                }
            }

            tbControl.Items.Add(ti);
            tbControl.SelectedItem = ti;

        }

        private void CloseCurClick(object sender, RoutedEventArgs e)
        {
            tbControl.Items.Remove(tbControl.SelectedItem);
        }

        private void CloseOtherClick(object sender, RoutedEventArgs e)
        {
            // Works from a copy, so removing items does not change the collection being iterated.
            List<object> items = tbControl.Items.ToList<object>();

            foreach (var obj in items)
            {
                if (obj == tbControl.SelectedItem)
                {
                    continue;
                }
                tbControl.Items.Remove(obj);
            }
        }

        private void ChangePSWBtnClick(object sender, RoutedEventArgs e)
        {
        }

        private void LoginOutBtnClick(object sender, RoutedEventArgs e)
        {
            // Calls the CloseWindow JavaScript function that the host page exposes on its window.
            ScriptObject obj = HtmlPage.Window.GetProperty("CloseWindow") as ScriptObject;

            obj.InvokeSelf();
        }

        private void ReLoginBtnClick(object sender, RoutedEventArgs e)
        {
            HtmlWindow win = HtmlPage.Window;
            // Reloads the relative Default.aspx, which restarts the application from the login
            // dialog.
            win.Navigate(new Uri("Default.aspx", UriKind.Relative));
        }

        private void tbControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
