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
            // 以 SyraTec.Silverlight.Frame.MainFrame 为主界面
            this.RootVisual = new SyraTec.Silverlight.Frame.MainFrame();
        }
    }
}
