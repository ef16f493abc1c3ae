/*
 * Login dialog: confirming sets a true dialog result, which closes the child window for its
 * caller, while cancelling asks first and then calls a host-page script function.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RTMDemo.Frame.Common;
using SyraTec.Silverlight.Frame.Common;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace RTMDemo.Frame
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public partial class LoginForm : ChildWindow
    {
        public LoginForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only an OK answer to the confirmation proceeds; any other answer leaves the dialog
            // open.
            if (ViewUtility.Ask("确定要退出吗") == MessageBoxResult.OK)
            {
                //获取WEB JS 关闭方法
                ScriptObject windowClose = HtmlPage.Window.GetProperty("CloseWindow") as ScriptObject;
                // Runs the page's CloseWindow script function with no arguments.
                windowClose.InvokeSelf();
            }
        }
        /// <summary>
        /// 自动选中记住密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoLoginBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so comparing with true treats an unset state as unchecked.
            if (AutoLoginBox.IsChecked == true)
            {
                RememberPassWord.IsChecked = true;
                // Auto login turns remember-password on and locks it so the user cannot clear it.
                RememberPassWord.IsEnabled = false;
            }
            else
            {
                // Unticking auto login unlocks the option but leaves its checked state as it was.
                RememberPassWord.IsEnabled = true;
            }
        }

        private void ChildWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter reuses the OK path; passing nulls works because that handler ignores its
                // arguments.
                OKButton_Click(null, null);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting a dialog result.
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }      
    }
}
