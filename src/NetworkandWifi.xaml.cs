/*
 * The Network & Wi-Fi step: DHCP or a static IPv4 setup with the DHCP fingerprint, the Wi-Fi
 * profiles of the session (added and edited in the AddWiFi dialog) and the Wi-Fi sync setting.
 * The network values are loaded from the root settings once and saved back when the page is left
 * with Next or Back.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using RenteVik.Repository;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for NetworkandWifi.xaml
    /// </summary>
    public partial class NetworkandWifi : UserControl
    {
        /// <summary>
        /// Typed as the class rather than IUtilityRepository, because ValidateDHCP_FP is called
        /// here and is not a member of the interface.
        /// </summary>
        private readonly UtilityRepository utilityRepository;
        /// <summary>
        /// Receives the root settings JSON from GetProfilesJSON. Loaded and Unloaded each fill it
        /// again before they parse it.
        /// </summary>
        private string json = string.Empty;

        /// <summary>
        /// False while Loaded fills the inputs, so their change handlers do not validate yet.
        /// </summary>
        private bool windowLoaded;

        /// <summary>
        /// The main window makes this page once and keeps it, so the resource texts are set only
        /// once here, while Loaded runs again on every visit.
        /// </summary>
        public NetworkandWifi()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            Resourcesettings();
        }

        private void Resourcesettings()
        {
            itemnetwork.Header = Global.rmLookup.GetString("itemnetwork");
            itemwifi.Header = Global.rmLookup.GetString("itemwifi");
            lbldhcp.Content = Global.rmLookup.GetString("lbldhcp");
            lblstaticipaddress.Content = Global.rmLookup.GetString("lblstaticipaddress");
            txtstaticipaddress.ToolTip = Global.rmLookup.GetString("tt_txtstaticipaddress");
            lblstaticsubnetprefixlength.Content = Global.rmLookup.GetString("lblstaticsubnetprefixlength");
            txtsubnetprefixlength.ToolTip = Global.rmLookup.GetString("tt_txtsubnetprefixlength");
            lblstaticgateway.Content = Global.rmLookup.GetString("lblstaticgateway");
            txtgateway.ToolTip = Global.rmLookup.GetString("tt_txtgateway");
            lblstaticpreferreddns.Content = Global.rmLookup.GetString("lblstaticpreferreddns");
            txtprefereddns.ToolTip = Global.rmLookup.GetString("tt_txtprefereddns");
            lblstaticalternatedns.Content = Global.rmLookup.GetString("lblstaticalternatedns");
            txtalternatedns.ToolTip = Global.rmLookup.GetString("tt_txtalternatedns");
            lblDHCPFingerPrint.Content = Global.rmLookup.GetString("lblDHCPFingerPrint");
            btnaddwifi.Content = Global.rmLookup.GetString("btnaddwifi");
            lblSyncWifiWindows.Content = Global.rmLookup.GetString("lblSyncWifiWindows");
            lblWiFiSyncDisabled.Content = Global.rmLookup.GetString("lblWiFiSyncDisabled");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Cleared first because assigning the inputs below raises their TextChanged and toggle
            // handlers. Those handlers must not validate or show warnings while the stored values
            // are still being put in.
            windowLoaded = false;
            try
            {
                // Gives the Network and Wi-Fi navigation item of every open MainWindow the Wi-Fi
                // icon.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.GetType() == typeof(MainWindow))
                    {
                        (window as MainWindow).iconwifiandnetwork.Kind = PackIconKind.Wifi;
                    }
                }
                // The root settings are read only while the flag is set, and then the flag is
                // cleared. Later visits therefore show the session values instead of the file's.
                // If the file cannot be read, the session values are shown as they are.
                if (Global.wifiloadonfirsttimeOnlistviewselection && utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {
                    Log.Debug("Loading network values");
                    // Only the network block and the Wi-Fi sync flag are copied from the file into
                    // the session. The other parts of the session object are left as they were.
                    ProvisioningData data = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    Global.provisioningData.networkdetails = data.networkdetails;
                    Global.provisioningData.EnableWifisync = data.EnableWifisync;
                    Global.wifiloadonfirsttimeOnlistviewselection = false;
                }
                NetworkConfig network = Global.provisioningData.networkdetails;
                btntoggledhcp.IsChecked = network.DHCP;
                txtstaticipaddress.Text = network.Ipaddress;
                txtsubnetprefixlength.Text = network.Subnetprefixlength;
                txtgateway.Text = network.GatewayIP;
                txtprefereddns.Text = network.PreferredDNS;
                txtalternatedns.Text = network.AlternateDNS;
                txtdhcpfingerprint.Text = network.DHCPFingerPrint;
                btntogglewifisync.IsChecked = Global.provisioningData.EnableWifisync;
                // Called directly because setting IsChecked to the value it already has raises no
                // Checked or Unchecked event. Without this call the disabled notice could be out
                // of step with the toggle.
                btntogglewifisync_Changed(null, null);
                // Binds the Wi-Fi list to the session's profiles. Wi-Fi profiles are not read from
                // the file here.
                Refreshwifilist(null);
                // From here on, every edit re-validates the fields.
                windowLoaded = true;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// With Next or Back the values are kept in the session and written into the root settings
        /// when they are valid; then the steps are checked again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order matters. Saving happens only when the page is left by Next or Back
                // rather than a navigation click, and only when every field passes, which also
                // refreshes the warnings. The root settings file must also be readable, because
                // its other sections have to be kept.
                if (!Global.IsListviewselection && Validateinputs() && utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {
                    Log.Debug("Saving network values");
                    NetworkConfig network = Global.provisioningData.networkdetails;
                    network.DHCP = btntoggledhcp.IsChecked == true;
                    // With DHCP on, the static fields are stored as null instead of the text still
                    // in the hidden boxes. A later switch back to static therefore starts with
                    // empty boxes. The fingerprint is stored in both modes.
                    network.Ipaddress = network.DHCP ? null : txtstaticipaddress.Text.Trim();
                    network.Subnetprefixlength = network.DHCP ? null : txtsubnetprefixlength.Text.Trim();
                    network.GatewayIP = network.DHCP ? null : txtgateway.Text.Trim();
                    network.PreferredDNS = network.DHCP ? null : txtprefereddns.Text.Trim();
                    network.AlternateDNS = network.DHCP ? null : txtalternatedns.Text.Trim();
                    network.DHCPFingerPrint = txtdhcpfingerprint.Text.Trim();
                    Global.provisioningData.EnableWifisync = btntogglewifisync.IsChecked == true;

                    // The file is parsed again and only its network block and Wi-Fi sync flag are
                    // replaced. The sections written by other steps survive when it is written
                    // back indented.
                    ProvisioningData contents = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    contents.networkdetails = network;
                    contents.EnableWifisync = Global.provisioningData.EnableWifisync;
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), JsonConvert.SerializeObject(contents, Formatting.Indented));
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            finally
            {
                // Runs whether or not anything was saved or an exception was raised, so the step
                // marks and the Summary item follow the current state.
                utilityRepository.Checkstepscompleted();
                utilityRepository.Enablesummary();
            }
        }

        private void btntoggledhcp_Changed(object sender, RoutedEventArgs e)
        {
            // Static fields are hidden while DHCP is on. Validation runs again because the set of
            // fields that must pass changes with the toggle.
            staticinputs.Visibility = btntoggledhcp.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
            Validateinputs();
        }

        private void btntogglewifisync_Changed(object sender, RoutedEventArgs e)
        {
            lblWiFiSyncDisabled.Visibility = btntogglewifisync.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
        }

        private void txtinput_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shared by the fingerprint and the five static fields. Each change re-checks all of
            // them, so a warning can appear on a field other than the one being typed in.
            Validateinputs();
        }

        /// <summary>
        /// Checks the fingerprint and, with DHCP off, the five static IPv4 fields, showing each
        /// field's warning; returns true when all pass.
        /// </summary>
        private bool Validateinputs()
        {
            // Returns true while Loaded is still filling the inputs, so the values being put in
            // raise no warnings.
            if (!windowLoaded)
            {
                return true;
            }
            // The fingerprint is checked in both modes. Its warning text comes from the
            // repository, not from a resource key chosen here.
            bool valid = utilityRepository.ValidateDHCP_FP(txtdhcpfingerprint.Text.Trim(), out string warning);
            Showwarning(txtdhcpfingerprint, lbldhcpfingerprintwarning, valid ? null : warning);
            // IsChecked is a nullable bool, so only an explicit true counts as DHCP on, and null
            // is treated as static.
            if (btntoggledhcp.IsChecked != true)
            {
                // Uses &= rather than && so that every field is checked and shows its own warning,
                // even after an earlier field has failed.
                valid &= Validatefield(txtstaticipaddress, lblstaticipaddresswarning, "IpAddressNotBlankStaticIPV4", "IPAddress_NotValidStaticIPV4", IsIPv4);
                // The prefix length must be a whole number from 1 to 32. "24" passes, while "0",
                // "33" and "/24" show the invalid warning.
                valid &= Validatefield(txtsubnetprefixlength, lblsubnetprefixlengthwarning, "IpsubnetprefixlengthNotBlank", "IPsubnetprefixlength_NotValid",
                    text => int.TryParse(text, out int length) && length >= 1 && length <= 32);
                valid &= Validatefield(txtgateway, lblgatewaywarning, "IpAddressNotBlankGatewayIPv4", "IPAddress_NotValidGatewayIPV4", IsIPv4);
                valid &= Validatefield(txtprefereddns, lblprefereddnswarning, "IppreferredDNSNotBlankIPv4", "IPpreferredDNS_NotValidIPV4", IsIPv4);
                valid &= Validatefield(txtalternatedns, lblalternatednswarning, "IpalternateDNSNotBlankIPv4", "IPalternateDNS_NotValidIPV4", IsIPv4);
            }
            return valid;
        }

        private static bool IsIPv4(string text)
        {
            // IPAddress.TryParse also accepts shortened forms, so "10.1" would parse as 10.0.0.1.
            // Requiring four dot-separated parts rejects it, and the family check keeps only IPv4
            // results.
            return text.Split('.').Length == 4 && IPAddress.TryParse(text, out IPAddress address) && address.AddressFamily == AddressFamily.InterNetwork;
        }

        private static bool Validatefield(TextBox box, Label warning, string blankKey, string invalidKey, Func<string, bool> isValid)
        {
            string text = box.Text.Trim();
            // Blank text gives the blank key, failing text gives the invalid key, and passing text
            // gives null. Input of only spaces trims to empty, so the blank warning shows.
            string key = text.Length == 0 ? blankKey : isValid(text) ? null : invalidKey;
            Showwarning(box, warning, key);
            return key == null;
        }

        private static void Showwarning(TextBox box, Label warning, string key)
        {
            // A null key clears the warning with a silver border and a hidden, empty label. Any
            // other key shows its resource text with a red border.
            box.BorderBrush = key == null ? Brushes.Silver : Brushes.Red;
            warning.Content = key == null ? string.Empty : Global.rmLookup.GetString(key);
            warning.Visibility = key == null ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The AddWiFi dialog's callback: shows the session's Wi-Fi profiles again.
        /// </summary>
        private void Refreshwifilist(WifiprofileDetails profile)
        {
            // Cleared first because assigning the same list instance again would not make the
            // ListView read it anew after the dialog or a delete has changed it.
            wifilistview.ItemsSource = null;
            wifilistview.ItemsSource = Global.provisioningData.wifiDetails;
        }

        private void Openwifidialog(string mode, int index)
        {
            // The dialog reads the mode and the target position from these globals, so they are
            // set before the dialog is made.
            Global.Selectionmode = mode;
            Global.Selectedindex = index;
            // Refreshwifilist is passed as the callback the dialog uses to redraw this list. The
            // owner is the window that holds this page.
            AddWiFi addwifi = new AddWiFi(Refreshwifilist) { Owner = Window.GetWindow(this) };
            if (mode == "Edit")
            {
                addwifi.Title = Global.rmLookup.GetString("Title_EditWiFi");
            }
            // The main window is blurred and ShowDialog blocks until the dialog closes.
            // Enablesummary runs afterwards because the profile list may have changed.
            utilityRepository.EnableblureffectonMainwindow();
            addwifi.ShowDialog();
            utilityRepository.Enablesummary();
        }

        private void btnaddwifi_Click(object sender, RoutedEventArgs e)
        {
            // A new profile takes the next position at the end of the list. For example, with
            // three profiles the index passed is 3.
            Openwifidialog("New", Global.provisioningData.wifiDetails.Count);
        }

        private void btneditwifi_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button carries its profile in Tag, and IndexOf finds that profile's
            // position in the session list.
            Openwifidialog("Edit", Global.provisioningData.wifiDetails.IndexOf((WifiDetails)((Button)sender).Tag));
        }

        private void btndeletewifi_Click(object sender, RoutedEventArgs e)
        {
            // Only OK deletes the profile. Cancel, or closing the box, changes nothing.
            if (MessageBox.Show(Global.rmLookup.GetString("war_Delete"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
            {
                Global.provisioningData.wifiDetails.Remove((WifiDetails)((Button)sender).Tag);
                // The dialog finds the profile it edits by Index, so the positions are renumbered.
                for (int i = 0; i < Global.provisioningData.wifiDetails.Count; i++)
                {
                    // For example, deleting the second of three profiles leaves Index values "0"
                    // and "2", which are renumbered here to "0" and "1".
                    Global.provisioningData.wifiDetails[i].Index = i.ToString();
                }
                Refreshwifilist(null);
                utilityRepository.Enablesummary();
            }
        }
    }
}
