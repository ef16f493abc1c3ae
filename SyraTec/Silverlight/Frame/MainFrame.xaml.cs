/*
 * Shell of a Silverlight application: once loaded, it shows a login dialog. After a successful
 * login it opens a welcome tab and fetches the menu list from a service. The list is kept in
 * ViewUtility.AllMenu and drives two levels: top-level entries become header buttons, and clicking
 * one fills the left list with its children. Selecting a left entry opens or re-selects a tab
 * whose content is created by reflection from the entry's Url. Tabs can be closed singly, all at
 * once, or all but the selected one, and header buttons sign out or navigate the host page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SyraTec.Silverlight.Frame.Controls;
using SyraTec.Silverlight.Frame.Common;
using SyraTec.Silverlight.Frame.Client;
using System.Windows.Browser;
using HiPage = RTMDemo.Frame.HiPage;
using PageContainer = RTMDemo.Frame.Controls.PageContainer;


namespace SyraTec.Silverlight.Frame
{
    public partial class MainFrame : UserControl
    {
        public MainFrame()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainFrame_Loaded);
            

        }

        void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            LoginForm lform = new LoginForm();
            // Pages and menus load only after the dialog closes with DialogResult true (OK).
            lform.Closed += (o, ce) =>
            {
                if (lform.DialogResult != true)
                    return;
                HiPage hiPage = new HiPage();
                this.Init(hiPage, "欢迎");
                this.InitMenu();
            };
            lform.Show();
        }


        #region 左侧菜单列表事件
        private void left_panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MenuM menu = left_panel.SelectedItem as MenuM;
            // A null selection, such as after the left list gets a new ItemsSource, is ignored.
            if (menu == null)
                return;
            // The class name comes from the menu's Url, falling back to HiPage when it is empty;
            // for example, Url "UserPage" gives "SyraTec.Silverlight.Frame.UserPage". Open tabs
            // are matched against this string by the full type name of their content.
            string fullName = string.Format("SyraTec.Silverlight.Frame.{0}", string.IsNullOrEmpty(menu.Url) ? "HiPage" : menu.Url);
            //遍历所有打开的TabItem对象，并对比以选择器的名字与当前选择器选择的Items级的类
            //是否一致，如一致说明Page已加载，直接选择此TabItem作为当前显示Item
            foreach (var io in tbControl.Items)
            {
                TabItem tai = io as TabItem;
                if (tai.Content == null)
                    continue;
                string cName = tai.Content.GetType().FullName;//获取子元素类的全名
                //如与选择器选择的类型一致，说明当前菜单所需要调入的内容已加载
                if (cName.Equals(fullName))
                {
                    tbControl.SelectedItem = tai;
                    return;
                }
            }
            // The handler is detached while the new tab is created, added and selected, and
            // attached again afterwards.
            left_panel.SelectionChanged -= left_panel_SelectionChanged;
            //从应用程序运行库中动态加载类到与左侧选择器子项绑定的Page页中
            object obj = Application.Current.GetType().Assembly.CreateInstance(fullName);
            PageContainer tItem = new PageContainer();
            tItem.Header = menu.MenuName;
            // The menu entry stays reachable as the tab's DataContext.
            tItem.DataContext = menu;
            tItem.Content = obj;
            tbControl.Items.Add(tItem);
            tbControl.SelectedItem = tItem;
            left_panel.SelectionChanged += left_panel_SelectionChanged;
        }
        #endregion

        #region 右侧内容区Tab事件
        //关闭TabItem点击关闭按钮后的事件
        void CloseTabBtnClick(object sender, RoutedEventArgs e)
        {
            DependencyObject obj = (DependencyObject)e.OriginalSource;
            // Walk up the visual tree from the clicked button until a TabItem, or a subclass such
            // as PageContainer, is reached.
            while (!(obj is TabItem))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            tbControl.Items.Remove(obj);
        }
        //关闭所有打开的Tab
        void CloseAllClick(object sender, RoutedEventArgs e)
        {
            tbControl.Items.Clear();
        }
        //点击菜单，新添加新菜单的Item至集合中
        public void Init(UserControl userctl, string title)
        {
            TabItem newItem = new TabItem();
            newItem.Content = userctl;
            newItem.Header = title;
            // The tabItem style is looked up in this control's own resources, so it must be
            // defined there.
            Style style = (Style)this.Resources["tabItem"];
            newItem.Style = style;
            // Here tabs are matched by header text rather than content type: calling Init twice
            // with the same title only selects the tab made by the first call.
            foreach (var io in tbControl.Items)
            {
                TabItem ti = io as TabItem;
                if (ti.Header.Equals(newItem.Header))
                {
                    this.tbControl.SelectedItem = ti;
                    return;
                }
            }
            this.tbControl.Items.Add(newItem);
            this.tbControl.SelectedItem = newItem;
        }
        #endregion

        #region Tab右键菜单事件
        //浏览本身Tab时关闭
        void CloseCurClick(object sender, RoutedEventArgs e)
        {
            tbControl.Items.Remove(tbControl.SelectedItem);
        }
        //关闭除本身以外的所有Tab
        void CloseOtherClick(object sender, RoutedEventArgs e)
        {
            // The items are copied first, so removing from tbControl.Items does not change the
            // collection being enumerated.
            List<object> tcs = tbControl.Items.ToList();
            foreach (object obj in tcs)
            {
                if (obj == tbControl.SelectedItem)
                    continue;
                tbControl.Items.Remove(obj);
            }
        }
        #endregion

        #region 右侧头部接收菜单事件
         void ChangePSWBtnClick(object sender, RoutedEventArgs e)
        {

        }

        private void LoginOutBtnClick(object sender, RoutedEventArgs e)
        {
            // Calls the JavaScript function CloseWindow on the hosting page's window, with no
            // arguments.
            ScriptObject script = HtmlPage.Window.GetProperty("CloseWindow") as ScriptObject;
            script.InvokeSelf();
        }

        private void ReLoginBtnClick(object sender, RoutedEventArgs e)
        {
            HtmlWindow html = HtmlPage.Window;
            // A relative Uri resolves against the current page, so the browser loads Default.aspx
            // from the same location.
            html.Navigate(new Uri("Default.aspx",UriKind.RelativeOrAbsolute));

        }


        #endregion
       

        #region  菜单
        private void tbControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void InitMenu()
        {
            MenuService service = new MenuService();
            service.Completed += (o, re) =>
            {
                List<MenuM> allMenus = re.Result as List<MenuM>;
                // The list is stored in ViewUtility because the header-button click handler
                // queries it later. The buttons exist only after this callback has run.
                ViewUtility.AllMenu = allMenus;
                this.InitTopMenu();
            };
            service.GetAllMenu();
        }

        private void InitTopMenu()
        {
            // Top-level entries have ParentId Guid.Empty. They are sorted descending and each is
            // inserted at index 2, so every new button lands before the previous one. OrderNum 1,
            // 2, 3 is inserted as 3, 2, 1 and ends up as 1, 2, 3 after the first two existing
            // children.
            var query = from m in ViewUtility.AllMenu
                        where m.ParentId == Guid.Empty
                        orderby m.OrderNum descending
                        select m;
            foreach (var m in query)
            {
                HeadBtn topM = new HeadBtn();
                topM.DataContext = m;
                topM.MouseLeftButtonUp += new MouseButtonEventHandler(topM_MouseLeftButtonUp);
                TopMenuS.Children.Insert(2, topM);
            }
        }

        void topM_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HeadBtn headbt = sender as HeadBtn;
            MenuM tMenu = headbt.DataContext as MenuM;
            this.lblMenuText.Content = tMenu.MenuName;
            // Children of the clicked entry are sorted ascending by OrderNum. The query is
            // deferred and runs when the left list enumerates it.
            var query = from m in ViewUtility.AllMenu where m.ParentId == tMenu.Id orderby m.OrderNum select m;
            this.left_panel.ItemsSource = query;
        }


        #endregion
    }
}
