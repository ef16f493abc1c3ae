/*
 * Base control for pages shown as tab content: it flags when loaded, can replace itself in its tab
 * with a fresh instance, and finds validation errors in a form. Reload expects a TabItem parent
 * holding a Client.MenuM, inside a TabControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyraTec.Silverlight.Frame.Common;
using SyraTec.Silverlight.Frame.Controls;
using RTMDemo.Frame.Controls;

namespace SyraTec.Silverlight.Frame.Pages
{
    public class BasePage : UserControl
    {
        /// <summary>
        /// Set true by the Loaded handler; nothing here resets it.
        /// </summary>
        protected bool IsLoaded = false;

        public BasePage()
        {
            this.Loaded += new RoutedEventHandler(BasePage_Loaded);
        }

        void BasePage_Loaded(object sender, RoutedEventArgs e)
        {
            IsLoaded = true;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        protected void Reload()
        {
            Type t = this.GetType();

            TabItem pc = this.Parent as TabItem;
            Client.MenuM md = pc.DataContext as Client.MenuM;
            TabControl tc = pc.Parent as TabControl;
            tc.Items.Remove(pc);

            // Builds a fresh page of the same runtime type, so subclasses need a parameterless
            // constructor.
            object o = Activator.CreateInstance(t);
            pc = new PageContainer();
            pc.DataContext = md;
            pc.Header = md.MenuName;
            pc.Content = o;
            // The new tab is appended at the end, not at the old position, then selected.
            tc.Items.Add(pc);
            tc.SelectedItem = pc;
        }

        /// <summary>
        /// 表格是否有验证错误
        /// </summary>
        /// <param name="form">表格控件</param>
        /// <returns>真=有错误，假=无错误</returns>
        protected bool FormHasError(DependencyObject form)
        {
            System.Collections.Generic.IEnumerable<DependencyObject> dos = ViewUtility.GetVisuals(form);
            foreach (var o in dos)
            {
                // Stops at the first element in error, focuses it and returns true.
                if (Validation.GetHasError(o))
                {
                    ((Control)o).Focus();
                    return true;
                }
            }

            return false;
        }
    }
}
