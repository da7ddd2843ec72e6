/*
 * Allows only one running copy: the constructor creates a named mutex in the machine-wide Global
 * namespace, and if another process already created it, an error is shown and the application
 * shuts down.
 */
using System.Threading;
using System.Windows;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static Mutex mutex;
        private static bool mutexOwned;
        private string MUTEX_GUID = @"Global\9145A6E9-6969-4C04-A98F-F97CB46D8004";

        public App()
        {
            bool singleInstance;

            mutex = new Mutex(true, MUTEX_GUID, out singleInstance);

            if (!singleInstance)
            {
                MessageBox.Show("Application is already running.", Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Shutdown();
                return;
            }
            mutexOwned = true;
        }
    }
}
