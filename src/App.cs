using System.Windows;

namespace Asteriod_Lander
{
    /// <summary>
    /// The application the plug-in creates; its start shows the game's page.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }
    }
}
