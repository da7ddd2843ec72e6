/*
 * Drives a settings page for the ports, device TLS certificate and KVM keys of a provisioning
 * profile. On load it reads the profile JSON only while
 * Global.securityloadonfirsttimeOnlistviewselection is set and fills the port and HTTP controls.
 * Handlehttp then keeps the HTTP port field, its warning and the discovery toggle consistent with
 * the two checkboxes. Certificate dialogs opened from the button or its context menu return a key
 * and certificate, which are kept in fields and written into the profile file straight away. On
 * unload, when leaving through the next button, the ports and certificate fields are saved, and
 * the completed steps and summary are refreshed every time.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenteVik.Repository;
using RenteVik.Interface;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for Security.xaml
    /// </summary>
    public partial class Security : UserControl
    {
        /// <summary>
        /// Repository used for the blur effect, reading the profile JSON and refreshing the step
        /// and summary state; it is created once in the constructor and shared by every handler.
        /// </summary>
        private IUtilityRepository utilityRepository;
		/// <summary>
		/// Device certificate, key and console ERC as last loaded from the profile or returned by a
		/// dialog; every save copies them back into the ports section of the profile.
		/// </summary>
		string strDeviceCertificate = string.Empty;
		string strErc = string.Empty;
        string strDeviceKey = string.Empty;
        string strPublicsshKey = string.Empty;
        string strPrivatesshKey = string.Empty;
        /// <summary>
        /// Cached visibility values, so the visibility assignments throughout read as visible or
        /// collapsed.
        /// </summary>
        Visibility visible = Visibility.Visible;
        const bool ENABLE_HTTP = true;
        Visibility collapsed = Visibility.Collapsed;
        /// <summary>
        /// Buffer that GetProfilesJSON fills by reference; each save parses it again rather than
        /// reusing an earlier parse.
        /// </summary>
        string json = string.Empty;
		
        /// <summary>
        /// Default constructor
        /// </summary>
        public Security()
        {
            // The named controls exist only after InitializeComponent, so the localized text can
            // be applied only after this call.
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            // Applies localized headers, labels and tooltips before the page is first shown.
            Resourcesettings();
            Log.Debug("Security page initialized");
        }

		/// <summary>
		/// Re-evaluates the HTTP controls whenever this checkbox becomes checked; the Unchecked
		/// handler makes the same call, so both states go through one path.
		/// </summary>
		private void enableHttp_Checked(object sender, RoutedEventArgs e)
        {
            Handlehttp();
        }

		/// <summary>
		/// Set Resource Manager
		/// </summary>
		private void Resourcesettings()
        {
			// Each string comes from Global.rmLookup by key; control labels use their own name as
			// the key and tooltips use the name with a "tt_" prefix.
			tabitemports.Header = Global.rmLookup.GetString("tabitemports");
			tabitemtlscertificate.Header = Global.rmLookup.GetString("tabitemtlscertificate");
			tabitemkvmkey.Header = Global.rmLookup.GetString("tabitemkvmkey");
			
            lblhttpsport.Content = Global.rmLookup.GetString("lblhttpsport");
            txthttpsport.ToolTip = Global.rmLookup.GetString("tt_txthttpsport");
            lblhttp.Content = Global.rmLookup.GetString("lblhttp");
            enableHttp.ToolTip = Global.rmLookup.GetString("tt_enableHttp");
            limittodiscovery.ToolTip = Global.rmLookup.GetString("tt_limittodiscovery");
            lbllimittodiscovery.Content = Global.rmLookup.GetString("lbllimittodiscovery");
            lblhttpport.Content = Global.rmLookup.GetString("lblhttpport");
            txthttpport.ToolTip = Global.rmLookup.GetString("tt_txthttpport");
            lbltlscertificate.Content = Global.rmLookup.GetString("lbltlscertificate");
            btnadddevicecertificate.Content = Global.rmLookup.GetString("btnadddevicecertificate");
            lblkvmsessionkey.Content = Global.rmLookup.GetString("lblkvmsessionkey");
            btnaddkvmcertificate.Content = Global.rmLookup.GetString("btnaddkvmcertificate");
            lblkvmport.Content = Global.rmLookup.GetString("lblkvmport");
            // The warning label's text uses the key lbl_httplegend rather than the control's own
            // name.
            lblhttpwarning.Content = Global.rmLookup.GetString("lbl_httplegend");
            lblMutualAuth.Content = Global.rmLookup.GetString("lblEnableMA");                    
            lblKVMConsent.Content = Global.rmLookup.GetString("lblKVMConsent");
        }

		#region httpEnablecheck
		/// <summary>
		/// Handle HTTP visibility
		/// </summary>
		private void Handlehttp()
        {
            try
            {
                // Field warnings and red borders are reset first, so a toggle always starts from
                // plain Silver borders with no warning shown.
                clearstates();

                // The HTTP port is shown when either box is checked; for example, discovery-only
                // mode still shows the port field and the warning.
                if (enableHttp.IsChecked == true || limittodiscovery.IsChecked == true)
                {
                    if(enableHttp.IsChecked == true)
                    {
                        // Turning on full HTTP forces the discovery box on and blocks mouse clicks
                        // on it, so it cannot be unchecked while HTTP is enabled.
                        limittodiscovery.IsChecked = true;
                        limittodiscovery.IsHitTestVisible = false;
                    }
                    else
                    {
                        // With only discovery checked, the box is released so the user can clear
                        // it again.
                        limittodiscovery.IsHitTestVisible = true;
                    }
                    lblhttpport.Visibility = visible;
                    txthttpport.Visibility = visible;
                    lblhttpwarning.Visibility = visible;
                }
                else
                {
                    // With both boxes off, the port field and warning are hidden and the discovery
                    // box accepts clicks again.
                    lblhttpport.Visibility = collapsed;
                    txthttpport.Visibility = collapsed;
                    limittodiscovery.IsHitTestVisible = true;
                    lblhttpwarning.Visibility = collapsed;
                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        #endregion

		/// <summary>
		/// Set tab order of the port fields
		/// </summary>
		private void SetTaborder()
        {
            txthttpsport.TabIndex = 1;
            txthttpsport.IsTabStop = true;

            enableHttp.TabIndex = 2;
            enableHttp.IsTabStop = true;

            limittodiscovery.TabIndex = 3;
            limittodiscovery.IsTabStop = true;

            // The HTTP port joins the tab order only while visible; when collapsed, its earlier
            // tab settings are left as they were.
            if (txthttpport.Visibility == visible)
            {
                txthttpport.TabIndex = 4;
                txthttpport.IsTabStop = true;
            }           
        }

		/// <summary>
		/// Update HTTP fields when a toggle is unchecked
		/// </summary>
		private void enableHttp_Unchecked(object sender, RoutedEventArgs e)
        {
            Handlehttp();
        }

        /// <summary>
        /// Hides all four certificate status labels, so the caller can show exactly one afterwards.
        /// </summary>
        private void Hidelabels()
        {
            lbldevicetlscertificate.Visibility = collapsed;
            lblcommondevicecertificate.Visibility = collapsed;
            lbldevicecertificateadded.Visibility = collapsed;
            lblconsolerootheader.Visibility = collapsed;
        }
        /// <summary>
        /// security page view
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("Loaded user controls for Security tab.");
			try
			{
				// Sets the Security icon in the main window to the settings glyph whenever this
				// page loads.
				foreach (Window window in Application.Current.Windows)
				{
					if (window.GetType() == typeof(MainWindow))
					{
                        (window as MainWindow).IconSecurity.Kind = PackIconKind.ApplicationSettings;
					}
				}

                // Both branches read the profile only while the first-time flag is set and clear
                // it afterwards, so later loads keep what the controls already hold; the branch
                // for direct navigation also hides the certificate status labels.
                if (Global.IsListviewselection == false)
                {
                    if (Global.securityloadonfirsttimeOnlistviewselection)
                    {
                        Log.Debug("Loading security page values");
                        // Reads the profile file from Global.fixedFilepath with type name handling
                        // off, so the JSON cannot choose which .NET types are created.
                        var provisiondata = JsonConvert.DeserializeObject<ProvisioningData>(File.ReadAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)), new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });
						strDeviceKey = provisiondata.ports.DeviceKey;
						strDeviceCertificate = provisiondata.ports.DeviceCertificate;
						strErc=provisiondata.ports.ConsoleERC;

						limittodiscovery.IsChecked = provisiondata.ports.limitToDiscovery;
                        enableHttp.IsChecked = provisiondata.ports.enableHTTP;
                        var httpportnumber = provisiondata.ports.httpPortNumber.ToString();
                        // A stored port of 0 means unset: a profile with httpPortNumber 0 shows
                        // 623, while 8080 is shown as 8080.
                        if (string.IsNullOrEmpty(httpportnumber) || httpportnumber.Equals("0"))
                        {
                            txthttpport.Text = "623";
                        }
                        else
                        {
                            txthttpport.Text = httpportnumber;
                        }
                        var httpsportnumber = provisiondata.ports.httpsPortNumber.ToString();
                        // The HTTPS port falls back the same way: 0 shows 664, and any other
                        // stored number is shown as it is.
                        if (string.IsNullOrEmpty(httpsportnumber) || httpsportnumber.Equals("0"))
                        {
                            txthttpsport.Text = "664";
                        }
                        else
                        {
                            txthttpsport.Text = httpsportnumber;
                        }

                        // Handlehttp runs after both checkboxes are set, so the port field
                        // visibility and the discovery lock match the loaded profile.
                        Handlehttp();
                        Hidelabels();
                        // Clearing the flag stops later visits to this page from overwriting the
                        // user's edits with the file's contents.
                        Global.securityloadonfirsttimeOnlistviewselection = false;
                    }

                }
                else
                {
                    if (Global.securityloadonfirsttimeOnlistviewselection)
                    {
                        Log.Debug("Loading security page values");
                        var provisiondata = JsonConvert.DeserializeObject<ProvisioningData>(File.ReadAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)), new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });
                        strDeviceKey = provisiondata.ports.DeviceKey;
                        strDeviceCertificate = provisiondata.ports.DeviceCertificate;
                        strErc = provisiondata.ports.ConsoleERC;

                        limittodiscovery.IsChecked = provisiondata.ports.limitToDiscovery;
                        enableHttp.IsChecked = provisiondata.ports.enableHTTP;
                        var httpportnumber = provisiondata.ports.httpPortNumber.ToString();
                        if (string.IsNullOrEmpty(httpportnumber) || httpportnumber.Equals("0"))
                        {
                            txthttpport.Text = "623";
                        }
                        else
                        {
                            txthttpport.Text = httpportnumber;
                        }
                        var httpsportnumber = provisiondata.ports.httpsPortNumber.ToString();
                        if (string.IsNullOrEmpty(httpsportnumber) || httpsportnumber.Equals("0"))
                        {
                            txthttpsport.Text = "664";
                        }
                        else
                        {
                            txthttpsport.Text = httpsportnumber;
                        }

                        Handlehttp();

                        Global.securityloadonfirsttimeOnlistviewselection = false;
                    }
                }
                
                // Consent is read from the in-memory provisioning data on every load; a value of 1
                // checks the toggle and any other value unchecks it.
                KVMUserConsent.IsChecked = Global.provisioningData.KVMConsent == 1 ? true : false;
                // Tab order is applied last because it depends on whether Handlehttp left the HTTP
                // port visible.
                SetTaborder();
			}
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

		/// <summary>
		/// On  previewmousedown event
		/// </summary>
		private void btnadddevicecertificate_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a left click opens the menu; a new context menu with two items is built on
                // every press.
                if (e.ChangedButton == MouseButton.Left)
                {
                    Log.Debug("Initializing generate device certificate context menu");
                    var contextMenu = new ContextMenu();
                    contextMenu.FontSize = 12;
                    contextMenu.Name = "CollectionContextMenu";


                    // Create Add collection menu item
                    var addCollectionItem = new MenuItem();

                    TextBlock block = new TextBlock();
                    block.Text = Global.rmLookup.GetString("Generatedevicecert_contextmenu");
                    // The negative left margin pulls the item text 20 units to the left inside the
                    // menu item.
                    block.Margin = new Thickness(-20, 0, 0, 0);
                    addCollectionItem.Header = block;

                    // The first item runs the generation handler, which saves only when the dialog
                    // reports that it generated something.
                    addCollectionItem.Click += new RoutedEventHandler(contextMenusystemcertificate);
                    addCollectionItem.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    addCollectionItem.VerticalContentAlignment = VerticalAlignment.Stretch;
                    contextMenu.Items.Add(addCollectionItem);



                    // Create Add request menu item
                    var addServiceRequestItem = new MenuItem();

                    TextBlock Browse = new TextBlock();
                    Browse.Text = Global.rmLookup.GetString("Browse_contextmenu");
                    Browse.Margin = new Thickness(-20, 0, 0, 0);
                    addServiceRequestItem.Header = Browse;


                    // The second item runs the browse handler, which takes the key and certificate
                    // from the dialog's text boxes.
                    addServiceRequestItem.Click += new RoutedEventHandler(contextMenubrowsesystemcertificate);
                    addServiceRequestItem.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    addServiceRequestItem.VerticalContentAlignment = VerticalAlignment.Stretch;
                    contextMenu.Items.Add(addServiceRequestItem);

                    // Enable the context menu
                    contextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }           
        }

		/// <summary>
		/// context Menu browse system certificate
		/// </summary>
		private void contextMenubrowsesystemcertificate(object sender, RoutedEventArgs e)
        {
            try
            {
                GeneratesystemCertificate certificate = new GeneratesystemCertificate();
                certificate.Owner = Window.GetWindow(this);
                // The main window is blurred before the modal dialog opens; ShowDialog blocks
                // until the user closes it.
                utilityRepository.EnableblureffectonMainwindow();
                certificate.ShowDialog();
                // A cancelled dialog keeps the loaded key and certificate.
                if (certificate.isGenerated)
                {
                    // Key and certificate are read from the dialog's text boxes, not from its
                    // string fields as in the generate handler.
                    strDeviceKey = certificate.txtdevicekey.Text;
                    strDeviceCertificate = certificate.txtdevicecertificate.Text;
                }

                // Writes only when both values are non-empty and the profile JSON was read; the
                // file is read through Global.rootobjectFilename and written to
                // Global.fixedFilepath combined with Global.rootobjectFilepath.
                if (!strDeviceKey.Equals(string.Empty) && !strDeviceCertificate.Equals(string.Empty) && utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {

                    //Parse the JSON
                    var contents = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });

                    // Only the key and certificate in the ports section change; the rest of the
                    // profile is written back as parsed.
                    contents.ports.DeviceKey = strDeviceKey;
                    contents.ports.DeviceCertificate = strDeviceCertificate;

                    string output = JsonConvert.SerializeObject(contents, Formatting.Indented);
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), output);
                    if (!strDeviceKey.Equals(string.Empty))
                    {
                        // A non-empty key lets the summary be refreshed at once rather than
                        // waiting for unload.
                        utilityRepository.Enablesummary();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

		/// <summary>
		/// context menu system certificate
		/// </summary>
		private void contextMenusystemcertificate(object sender, RoutedEventArgs e)
        {
			Log.Info("Selected Context menu for System certificate generation.");
            try
            {
                GeneratesystemCertificate certificate = new GeneratesystemCertificate();
                certificate.Owner = Window.GetWindow(this);
                utilityRepository.EnableblureffectonMainwindow();
                
                certificate.ShowDialog();
                // A dialog closed without generating keeps the loaded key and certificate.
                if (certificate.isGenerated)
                {
                    // Unlike the browse path, this takes the dialog's string fields, and the save
                    // below also requires isGenerated.
                    strDeviceKey = certificate.strDeviceKey;
                    strDeviceCertificate = certificate.strDeviceCert;
                }

                // The mutual-auth certificate is read even when nothing was generated, but it is
                // stored only inside the save block.
                string strMutualAuthCert = certificate.strMutualAuthCert;

                if (certificate.isGenerated && !strDeviceKey.Equals(string.Empty) && !strDeviceCertificate.Equals(string.Empty) && utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {

                    //Parse the JSON
                    var contents = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });

                    contents.ports.DeviceKey = strDeviceKey;
                    contents.ports.DeviceCertificate = strDeviceCertificate;
                    // The mutual-auth certificate goes to the in-memory Global.provisioningData,
                    // not to the contents serialized to the file below.
                    Global.provisioningData.ports.MutualAuthCertificate = strMutualAuthCert;

                    string output = JsonConvert.SerializeObject(contents, Formatting.Indented);
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), output);
                    if (!strDeviceKey.Equals(string.Empty))
                    {
                        utilityRepository.Enablesummary();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Save security page values on unload
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // Saves only on forward navigation: Global.Eventname must be "btnnext", and
                // neither list-view selection nor new base config creation may be in progress.
                if (Global.Iscreatingnewbaseconfig == false && Global.IsListviewselection == false && Global.Eventname == "btnnext")
                {
                    Log.Debug("Saving Security page values");

                    if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                    {

                        //Parse the JSON
                        var contents = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });

                        // A blank or non-numeric port throws here; the catch logs it and nothing
                        // is written, but the finally block still runs.
                        contents.ports.httpPortNumber = Convert.ToInt32(txthttpport.Text.Trim());
                        contents.ports.httpsPortNumber = Convert.ToInt32(txthttpsport.Text.Trim());
                        // IsChecked is a nullable bool, so an indeterminate checkbox is saved as
                        // false.
                        contents.ports.enableHTTP = enableHttp.IsChecked == true ? true : false;
                        contents.ports.limitToDiscovery = limittodiscovery.IsChecked == true ? true : false;

                        // The certificate fields are saved as they are, including values loaded
                        // earlier that no dialog has changed.
                        contents.ports.DeviceKey = strDeviceKey;
                        contents.ports.DeviceCertificate = strDeviceCertificate;
                        contents.ports.ConsoleERC = strErc;

                        string output = JsonConvert.SerializeObject(contents, Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), output);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            finally
            {
                // Runs whether or not anything was saved or an exception occurred, so the step
                // checks and summary always reflect the latest state.
                utilityRepository.Checkstepscompleted();
                utilityRepository.Enablesummary();
            }
        }

        /// <summary>
        /// Preview textchanged event
        /// </summary>
        private void txthttpport_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit; marking the input handled discards it, so typing
            // "a" is dropped and "7" is accepted.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Preview textchanged event
        /// </summary>
        private void txthttpsport_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Same digit-only filter as the HTTP port: any typed text that contains a non-digit
            // character is rejected.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// clear border states of fields
        /// </summary>
        private void clearstates()
        {
            // Hides both port warnings and restores the default Silver borders; Handlehttp calls
            // this before applying its own state.
            lblhttpportwarning.Visibility = collapsed;
            lblhttpsportwarning.Visibility = collapsed;
            txthttpport.BorderBrush = System.Windows.Media.Brushes.Silver;
            txthttpsport.BorderBrush = System.Windows.Media.Brushes.Silver;
        }

		private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void btnadddevicecertificate_Click(object sender, RoutedEventArgs e)
		{
			// The button calls the parameterless overload, which also handles the ERC and the
			// status labels.
			contextMenusystemcertificate();
		}

		private void contextMenusystemcertificate()
		{
			try
			{
				GeneratesystemCertificate certificate = new GeneratesystemCertificate();
				certificate.Owner = Window.GetWindow(this);
				utilityRepository.EnableblureffectonMainwindow();
				certificate.ShowDialog();

				// The saved values are replaced only when the dialog produced a key and a
				// certificate, so cancelling it keeps them.
				if (!certificate.strDeviceKey.Equals(string.Empty) && !certificate.strDeviceCert.Equals(string.Empty))
				{
					strDeviceKey = certificate.strDeviceKey;
					strDeviceCertificate = certificate.strDeviceCert;
					Global.provisioningData.ports.MutualAuthCertificate = certificate.strMutualAuthCert;
					// The ERC is replaced together with the key, so a later unload saves the
					// dialog's ERC.
					strErc = certificate.strErc;
                    // All status labels are hidden first, so at most one certificate message is
                    // shown afterwards.
                    Hidelabels();
                    if (certificate.isGenerated)
                    {
                        // The checks run in order: when self-signed was unchecked the added label
                        // wins, then a checked common certificate, and otherwise the per-device
                        // message.
                        if (certificate.selfsignedCertchecked == "unchecked")
                        {
                            lbldevicecertificateadded.Visibility = visible;
                            lblconsolerootheader.Visibility = visible;
                        }
                        else if(certificate.commonCertchecked == "checked")
                        {
                            lblcommondevicecertificate.Visibility = visible;
                            lblconsolerootheader.Visibility = visible;
                            // For example, a domain name of corp shows "Common device TLS
                            // certificate created on domain corp".
                            lblcommondevicecertificate.Content = "Common device TLS certificate created on domain "+ certificate.domainName + "";
                        }
                        else
                        {
                            lbldevicetlscertificate.Visibility = visible;
                            lblconsolerootheader.Visibility = visible;
                            // The per-device message names the system the dialog reports in
                            // deviceName.
                            lbldevicetlscertificate.Content = "Device TLS certificate created for the system " + certificate.deviceName + "";
                        }                       
                    }
                    else
                    {
                        Hidelabels();
                    }
                    if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                    {

                        //Parse the JSON
                        var contents = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });
                        // Key, certificate and ERC are written straight away, so the file matches
                        // this page even if unload does not save.
                        contents.ports.DeviceKey = strDeviceKey;
                        contents.ports.DeviceCertificate = strDeviceCertificate;
                        contents.ports.ConsoleERC = strErc;

                        string output = JsonConvert.SerializeObject(contents, Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), output);
                        if (!strDeviceKey.Equals(string.Empty))
                        {
                            utilityRepository.Enablesummary();
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}

        private void btnaddkvmcertificate_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				GenerateKVMKeys certificate = new GenerateKVMKeys();
                certificate.Owner = Window.GetWindow(this);
				utilityRepository.EnableblureffectonMainwindow();
				var result = certificate.ShowDialog();

                // The label is shown when keys were either added or generated; nothing here hides
                // it again.
                if (certificate.isAdded || certificate.isGenerated)
                {
                    lblkvmcertificateadded.Visibility = visible;
                }
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}


        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Consent is stored as 1 or 0 in the in-memory provisioning data; this page never
            // writes it to the profile file.
            Global.provisioningData.KVMConsent = 1;
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.provisioningData.KVMConsent = 0;
        }


        private void MA_ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mutual authentication is set only in memory on Global.provisioningData; the unload
            // save does not write it.
            Global.provisioningData.ports.enableMutualAuth = false;
        }

        private void MA_ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            Global.provisioningData.ports.enableMutualAuth = true;
        }
    }
}
