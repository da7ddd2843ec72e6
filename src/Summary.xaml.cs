/*
 * The Summary step: shows the settings collected by the other steps and generates the
 * provisioning package with UtilityRepository.GeneratePackage, then opens the Result step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RenteVik.Interface;
using RenteVik.Repository;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for Summary.xaml
    /// </summary>
    public partial class Summary : UserControl
    {
        private readonly IUtilityRepository utilityRepository;

        /// <summary>
        /// The texts are set once here because the main window keeps this page. Loaded rebuilds the
        /// rows on every visit.
        /// </summary>
        public Summary()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            txtheader.Text = Global.rmLookup.GetString("Summary_header");
            txtsummary.Text = Global.rmLookup.GetString("summary_txtsummary");
            btngenerate.Content = Global.rmLookup.GetString("txtgeneratesystemcert");
            tabitempackage.Header = Global.rmLookup.GetString("summary_tabitempackage");
            tabitemusers.Header = Global.rmLookup.GetString("summary_tabitemusers");
            tabitemroles.Header = Global.rmLookup.GetString("summary_tabitemroles");
            tabitemnetwork.Header = Global.rmLookup.GetString("summary_tabitemnetwork");
            tabitemprofilesandalerts.Header = Global.rmLookup.GetString("summary_tabitemprofilesandalerts");
        }

        /// <summary>
        /// Adds a line "label: value" to a tab; the label is a resource key.
        /// </summary>
        private static void Addrow(Panel panel, string key, object value)
        {
            // String concatenation turns a null value into nothing, so a label text "City" with a
            // null value shows as "City: ". Booleans show as True or False.
            panel.Children.Add(new TextBlock { Text = Global.rmLookup.GetString(key) + ": " + value, Margin = new Thickness(0, 2, 0, 2) });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is kept between visits and Loaded runs each time, so the previous
                // visit's rows are removed first; otherwise they would appear twice.
                foreach (Panel panel in new[] { packagepanel, userspanel, rolespanel, networkpanel, profilespanel })
                {
                    panel.Children.Clear();
                }
                string json = string.Empty;
                // The package and network rows come from the saved root settings. They show what
                // Next or Back last wrote, not unsaved edits.
                if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {
                    ProvisioningData data = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    Addrow(packagepanel, "summary_lblpackagename", data.PackageName);
                    Addrow(packagepanel, "summary_lblcryptoname", data.BaseProfile);
                    Addrow(packagepanel, "summary_txtorganizationname", data.Companyname);
                    // The organization settings are read from a file named by the company, into
                    // the same json variable. With no company name, the city, state, country and
                    // email rows are left out.
                    if (!string.IsNullOrEmpty(data.Companyname) && utilityRepository.GetProfilesJSON(data.Companyname, ref json))
                    {
                        Configuration organization = JsonConvert.DeserializeObject<Organization>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None }).Configuration;
                        Addrow(packagepanel, "summary_lblcity", organization.City);
                        Addrow(packagepanel, "summary_lblstate", organization.State);
                        Addrow(packagepanel, "summary_lblcountrycode", organization.Country);
                        Addrow(packagepanel, "summary_lblemail", organization.Email);
                    }
                    Addrow(packagepanel, "summary_lblcontactname", data.ITAdminContact.AdminName);
                    Addrow(packagepanel, "summary_lblcontactnumber", data.ITAdminContact.AdminContact);
                    Addrow(packagepanel, "summary_lblhttp", data.ports.enableHTTP);
                    Addrow(packagepanel, "summary_lblportnumber", data.ports.httpPortNumber);
                    Addrow(packagepanel, "summary_lblportnumberhttps", data.ports.httpsPortNumber);
                    Addrow(packagepanel, "summary_lbldevicecerturl", data.ports.DeviceCertificate);
                    Addrow(packagepanel, "summary_lbldevicekeyurl", data.ports.DeviceKey);

                    NetworkConfig network = data.networkdetails;
                    Addrow(networkpanel, "summary_lbldhcp", network.DHCP);
                    // Static address rows appear only with DHCP off, since the Network step stores
                    // them as null when DHCP is on.
                    if (!network.DHCP)
                    {
                        Addrow(networkpanel, "summary_lblipaddress", network.Ipaddress);
                        Addrow(networkpanel, "summary_lblsubnetprefixlength", network.Subnetprefixlength);
                        Addrow(networkpanel, "summary_lblgateway", network.GatewayIP);
                        Addrow(networkpanel, "summary_lblpreferreddns", network.PreferredDNS);
                        Addrow(networkpanel, "summary_lblalternatedns", network.AlternateDNS);
                    }
                    Addrow(networkpanel, "lblDHCPFingerPrint", network.DHCPFingerPrint);
                }
                // Wi-Fi profiles, users and roles come from the session rather than a file, so
                // they show even when the root settings cannot be read. Each Wi-Fi row shows the
                // SSID with the profile type in brackets.
                foreach (WifiDetails wifi in Global.provisioningData.wifiDetails)
                {
                    Addrow(networkpanel, "itemwifi", wifi.SSID + " (" + wifi.profile.Typename + ")");
                }
                foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
                {
                    Addrow(userspanel, "lblusername", user.Username + " (" + user.Role + ")");
                }
                foreach (Role role in Global.Role)
                {
                    Addrow(rolespanel, "lblrolename", role.Rolename);
                }
                if (utilityRepository.GetProfilesJSON(Global.availableprofileFilename, ref json))
                {
                    List<DashProfiles> profiles = JsonConvert.DeserializeObject<List<DashProfiles>>(json);
                    // Only profiles marked selected are listed, joined by commas. For example,
                    // with profiles A, B and C where A and C are selected, the row reads "A, C".
                    Addrow(profilespanel, "summary_lblenabledprofiles", string.Join(", ", profiles.Where(p => p.isSelected).Select(p => p.profiles)));
                }
                if (utilityRepository.GetProfilesJSON(Global.alertFilename, ref json))
                {
                    // Adds one row per alert, showing its name with its destination URL in
                    // brackets.
                    foreach (Alert alert in JsonConvert.DeserializeObject<List<Alert>>(json))
                    {
                        Addrow(profilespanel, "summary_lblalert", alert.Name + " (" + alert.DestinationURL + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Generates the package with the crypto password typed on the Package page, then shows
        /// the Result step for it.
        /// </summary>
        private void btngenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Generation is refused until every step passes its checks, and the warning asks
                // the user to complete them.
                if (!utilityRepository.Validatingsteps())
                {
                    MessageBox.Show(Global.rmLookup.GetString("war_Completesteps"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                MainWindow mainwindow = (MainWindow)Window.GetWindow(this);
                // The crypto password lives only in the Package page's password box. That page
                // exists only after it has been visited, so without a visit the password is empty.
                string cryptoPassword = mainwindow.pages[1] is General general ? general.txtpassword.Password : string.Empty;
                // GeneratePackage returns a resource key. Only the success key counts as
                // generated, and any other key is shown with its own text as a warning.
                string message = utilityRepository.GeneratePackage(cryptoPassword);
                bool generated = message == "Info_Packagesuccessful";
                MessageBox.Show(Global.rmLookup.GetString(message), Global.APPNAME, MessageBoxButton.OK, generated ? MessageBoxImage.Information : MessageBoxImage.Warning);
                if (generated)
                {
                    // The Result item is enabled first. Movetopage then selects it as Next does,
                    // so this page's Unloaded runs, and returns the kept Result page, which
                    // receives the new package's path.
                    utilityRepository.Enableresultwindow();
                    ((Result)mainwindow.Movetopage(7)).strPackagePath = Global.packagePath;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
    }
}
