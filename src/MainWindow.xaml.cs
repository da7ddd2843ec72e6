/*
 * The wizard's main window: a navigation list of the steps on the left and the current step's page
 * on the right. Next and Back move one step and let the page being left save its values (its
 * Unloaded handler saves only when Global.IsListviewselection is false); a click on a navigation
 * item only shows that step. Each page is made on its first visit and kept for the process.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using RenteVik.Interface;
using RenteVik.Repository;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IUtilityRepository utilityRepository;

        /// <summary>
        /// Makes the pages in navigation order: Home, Package, Users and Roles, Network and Wi-Fi,
        /// Security, DASH Profiles and Alerts, Summary, Result.
        /// </summary>
        private readonly Func<UserControl>[] pageFactories;

        internal readonly UserControl[] pages;

        /// <summary>
        /// Set while Next or Back selects the navigation item, so that selection is not taken
        /// for a click on the item.
        /// </summary>
        private bool movingbybuttons;

        public MainWindow()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            pageFactories = new Func<UserControl>[]
            {
                () => new GenerateCertificate(), () => new General(), () => new UserandRoles(), () => new NetworkandWifi(),
                () => new Security(), () => new DashprofilesAlerts(), () => new Summary(), () => new Result()
            };
            pages = new UserControl[pageFactories.Length];
            Resourcesettings();
        }

        private void Resourcesettings()
        {
            Title = Global.rmLookup.GetString("Title_mainwindow");
            txtconfiguration.Text = Global.rmLookup.GetString("txtconfiguration");
            txtpackage.Text = Global.rmLookup.GetString("txtpackage");
            txtuserandroles.Text = Global.rmLookup.GetString("txtuserandroles");
            txtnetworkandwifi.Text = Global.rmLookup.GetString("txtnetworkandwifi");
            txtsecurity.Text = Global.rmLookup.GetString("txtsecurity");
            txtprofileandalert.Text = Global.rmLookup.GetString("txtprofileandalert");
            txtsummary.Text = Global.rmLookup.GetString("txtsummary");
            txtresult.Text = Global.rmLookup.GetString("txtresult");
            btnprev.Content = Global.rmLookup.GetString("btnprev");
            btnnext.Content = Global.rmLookup.GetString("btnnext");
            btnabout.Content = Global.rmLookup.GetString("About_contextmenu");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Directory.CreateDirectory(Path.Combine(Global.fixedFilepath, ConfigurationManager.AppSettings.Get("FolderName")));
                utilityRepository.SelectingsecuredPath();
                utilityRepository.Checkstepscompleted();
                utilityRepository.Enablesummary();
                utilityRepository.Enableresultwindow();
                Movetopage(0);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Shows the page of the given step, making it on its first visit.
        /// </summary>
        internal UserControl Showpage(int index)
        {
            if (pages[index] == null && pageFactories[index] != null)
            {
                pages[index] = pageFactories[index]();
            }
            pagecontent.Content = pages[index];
            btnprev.IsEnabled = index > 0;
            // Next stops at Summary: Result is reached by Generate, or by its item once a package
            // was generated.
            btnnext.IsEnabled = index < pages.Length - 2;
            return pages[index];
        }

        /// <summary>
        /// Selects the step's navigation item and shows its page as Next and Back do, so the page
        /// being left saves its values.
        /// </summary>
        internal UserControl Movetopage(int index)
        {
            movingbybuttons = true;
            navigation.SelectedIndex = index;
            movingbybuttons = false;
            return Showpage(index);
        }

        private void navigation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!movingbybuttons && navigation.SelectedIndex >= 0)
            {
                Global.IsListviewselection = true;
                Showpage(navigation.SelectedIndex);
            }
        }

        private void btnnext_Click(object sender, RoutedEventArgs e)
        {
            Global.IsListviewselection = false;
            Global.Eventname = "btnnext";
            Movetopage(Math.Min(navigation.SelectedIndex + 1, pages.Length - 1));
        }

        private void btnprev_Click(object sender, RoutedEventArgs e)
        {
            Global.IsListviewselection = false;
            Global.Eventname = "btnprev";
            Movetopage(Math.Max(navigation.SelectedIndex - 1, 0));
        }

        private void btnabout_Click(object sender, RoutedEventArgs e)
        {
            About about = new About { Owner = this };
            utilityRepository.EnableblureffectonMainwindow();
            about.ShowDialog();
        }
    }
}
