/*
 * Login dialog window. Pressing OK or Enter sets DialogResult to true, which closes the
 * ChildWindow and leaves the outcome to whoever opened it. Cancel asks for confirmation and then
 * calls the host page's CloseWindow script function. Ticking auto-login forces remember-password
 * on and locks it, and two extra buttons close the dialog without setting DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using SyraTec.Silverlight.Frame.Common;


namespace SyraTec.Silverlight.Frame
{
    /// <summary>
    /// 登陆窗口
    /// </summary>
    public partial class LoginForm : ChildWindow
    {
        #region 初始化
        /// <summary>
        /// 初始化类
        /// </summary>
        public LoginForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 按钮触发功能
        /// <summary>
        /// 点击确定按钮,登陆时把标志位置为true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewUtility.Ask("确定要退出吗") == MessageBoxResult.OK)
            {
                // The host page must define CloseWindow; if it is missing, the cast yields null
                // and InvokeSelf throws.
                ScriptObject closeWindow = HtmlPage.Window.GetProperty("CloseWindow") as ScriptObject;
                closeWindow.InvokeSelf();
            }

        }
        #endregion

        private void AutoLoginBox_Click(object sender, RoutedEventArgs e)
        {
            if (AutoLoginBox.IsChecked == true)
            {
                RememberPassWord.IsChecked = true;
                RememberPassWord.IsEnabled = false;
            }
            else
            {
                // Unticking auto-login only unlocks the box, so remember-password stays ticked
                // until the user clears it.
                RememberPassWord.IsEnabled = true;
            }
        }

        private void ChildWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Null arguments are fine because OKButton_Click uses neither.
                this.OKButton_Click(null,null);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    }
}
