/*
 * Shows the About window: the application name with the running assembly's version, an install
 * path read from the registry, and license text loaded as RTF from a resource string. Visible
 * texts and tooltips are filled from Global.rmLookup in the constructor. Pressing Esc or OK closes
 * the window, and Window_Closing then removes the blur effect from the main window. The help
 * button opens a help topic. The install-path button opens that folder in Explorer when a path was
 * found.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;
using Microsoft.Win32;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About
    {
        /// <summary>
        /// Used on close to remove the main window's blur and by the help button to show the help
        /// topic.
        /// </summary>
        IUtilityRepository utilityRepository;
        public About()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            // Esc calls Close, which still passes through Window_Closing, so the blur is removed
            // on every way out.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Must follow InitializeComponent, because the named controls it sets are created
            // there.
            Resourcesettings();
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { Close(); }
        }

        private void Resourcesettings()
        {
            Title = Global.rmLookup.GetString("Title_App");
            lblinstalledpath.Text = Global.rmLookup.GetString("lbl_installedpath");
            help_URL.Text = Global.rmLookup.GetString("lbl_helpguide");
            txtsoftwarelicense.Text= Global.rmLookup.GetString("lbl_softwarelicense");
            txtwarning.Text = Global.rmLookup.GetString("lbl_softwarewarning");
            btn_Ok.Text = Global.rmLookup.GetString("btn_ok");
            btnhelp.ToolTip = Global.rmLookup.GetString("tt_btnhelp");
           
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("Loading About popup.");
            lblapplicationname.Text = Global.APPNAME + " (" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";

            // An empty result leaves the box blank, and btninstalledpath_Click then does nothing.
            txtinstalledpath.Text = GetApplictionInstallPath(Global.APPNAME);

            // The license string is turned into bytes with the system's default code page and
            // loaded as RTF into the box's current selection.
            MemoryStream stream = new MemoryStream(System.Text.Encoding.Default.GetBytes(Resource.LIcense));
            richtxtlicese.Selection.Load(stream, DataFormats.Rtf);
        }
        /// <summary>
        /// Reads InstallationPath from a fixed key under the 32-bit registry view of HKLM. A
        /// missing value or a non-string value yields empty, and exceptions are logged before empty
        /// is returned.
        /// </summary>
        public static string GetApplictionInstallPath(string nameOfApp)
        {
            //Get Install location from Regiestrey.
            try
            {
                var strInstallLocation = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\LANLETRA\\Provisioning Console", "InstallationPath", "") as string;
                if (!string.IsNullOrEmpty(strInstallLocation))
                {
                    return strInstallLocation;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return string.Empty;
        }
        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Selected Ok to close About popup.");
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Closing About popup.");
            utilityRepository.DisableblureffectonMainwindow();
        }

        private void btnhelp_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Opening help guide.");
            utilityRepository.ShowHTMLHelpTopic(HelpIdDefines.BID_result, "");
        }

        private void btninstalledpath_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Opening Installed path location in Explorer.");
            try
            {
                var strInstallLocation = txtinstalledpath.Text;
                Log.Info("Application path: " + strInstallLocation);
                if (strInstallLocation != string.Empty)
                {
                    // Explorer is started with the path as its argument; a failure to start is
                    // logged by the catch below.
                    Process.Start("explorer.exe", strInstallLocation);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
    }
}
