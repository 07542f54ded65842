using System.Windows;

namespace UpdateApplication
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Nothing is set up in this constructor.
        /// </summary>
        public App()
        {
        }
    }
}
