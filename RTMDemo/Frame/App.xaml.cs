using System.Windows;

namespace RTMDemo.Frame
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // 以 RTMDemo.Frame.MainFrame 为主界面：它按 RTMDemo.Frame.{Url} 打开页面（空 Url 打开 HiPage）
            this.RootVisual = new MainFrame();
        }
    }
}
