/*
 * Backs a WPF page where the organisation details, the IT admin contact and the manageability
 * console host name are entered, checked as they are typed, and saved as JSON files. When the page
 * loads, it can refill the boxes once from the organisation file named by the company name in the
 * root provisioning file. When the page unloads, or before the manageability dialog opens, it
 * writes that organisation file under the chosen secure path and rewrites the root provisioning
 * file. The text-changed handlers do nothing until UserControl_Loaded sets windowLoaded; after
 * that they mirror values into Global and raise Global.Isconfigurationchanged. The Generate button
 * validates the fields in tab order, then runs a bundled openssl.exe to make a self-signed
 * certificate and key, and a link opens the folder holding them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Input;
using static RenteVik.Jsonserializable;
using System.IO;
using System.Configuration;
using System.Reflection;
using Newtonsoft.Json;
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for GenerateCertificate.xaml
    /// </summary>
    public partial class GenerateCertificate : UserControl
    {
        /// <summary>
        /// Created in the constructor. All profile reads, the secure-path refresh, the main-window
        /// blur and the step and summary updates on unload go through it, so each handler expects
        /// it to be set.
        /// </summary>
        IUtilityRepository utilityRepository;
        /// <summary>
        /// Stays false until the last step of UserControl_Loaded. While it is false, the
        /// TextChanged handlers ignore the text written while saved values are loaded, so loading
        /// shows no warnings and does not mark the configuration as changed.
        /// </summary>
        bool windowLoaded;
        /// <summary>
        /// Receives the output folder through the out parameter of CreateMgmtConsoleCerts and is
        /// opened by txtLocateCerts_Click. Before any Generate it is null, which passes the
        /// empty-string test there but fails Directory.Exists, so nothing opens.
        /// </summary>
        string strBaseCertificatePath;
        /// <summary>
        /// Static so that GenerateManageabilityDetails can read the host name typed on this page;
        /// it is assigned just before that dialog is shown.
        /// </summary>
        public static string manageabilityhostName = string.Empty, managebilityportNumber = string.Empty;
        /// <summary>
        /// Global.Isconfigurationchanged is cleared because building the page is not an edit. The
        /// repository has to exist before Loaded fires. Resourcesettings runs only after
        /// InitializeComponent, because it needs the named controls to exist.
        /// </summary>
        public GenerateCertificate()
        {
            InitializeComponent();
            Log.Debug("Configuration page initialized");
            Global.Isconfigurationchanged = false;
            utilityRepository = new UtilityRepository();
            Resourcesettings();
        }

        /// <summary>
        /// Takes every header, label, tooltip and button caption from Global.rmLookup by key. The
        /// admin contact labels and the locate-certificates text are set later, in
        /// UserControl_Loaded.
        /// </summary>
        private void Resourcesettings()
        {
            //TextBoxes
            itemorganization.Header = Global.rmLookup.GetString("header_itemorganization");
            Itemcontact.Header = Global.rmLookup.GetString("header_Itemcontact");
            lbloraganisationName.Content = Global.rmLookup.GetString("lbloraganisationName");
            txtorganisationName.ToolTip = Global.rmLookup.GetString("tt_txtorganisationName");
            lblcity.Content = Global.rmLookup.GetString("lblcity");
            txtlocality.ToolTip = Global.rmLookup.GetString("tt_txtlocality");         
            lblstatename.Content = Global.rmLookup.GetString("lblstatename");
            txtstate.ToolTip = Global.rmLookup.GetString("tt_txtstate");           
            lblcountry.Content = Global.rmLookup.GetString("lblcountry");
            txtcountryName.ToolTip = Global.rmLookup.GetString("tt_txtcountryName");         
            lblsecurelocation.Content = Global.rmLookup.GetString("lblsecurelocation");
            txtsecuredPath.ToolTip = Global.rmLookup.GetString("tt_txtsecuredPath");
            btnsecuredpath.Content = Global.rmLookup.GetString("btn_browse");
            btnsecuredpath.ToolTip = Global.rmLookup.GetString("tt_btnsecuredpath");            
            lblsecurepathwarning.Content = Global.rmLookup.GetString("lblsecurepathwarning");
            tabitemmanageabilityconsole.Header = Global.rmLookup.GetString("tabitemmanageabilityconsole");
            lblmanagebilityhostname.Content = Global.rmLookup.GetString("lblmanageabilityhostname");
            txtmanagebilityhostname.ToolTip = Global.rmLookup.GetString("tt_txthostname");
            txtselectmanageabilitycertificate.Text = Global.rmLookup.GetString("btnselectmanageabilitycertificate");


        }

        /// <summary>
        /// Orders keyboard focus as the organisation tab first, then the contact tab, then the
        /// manageability console tab. The tab items themselves are stops, so Tab can reach their
        /// headers. WPF only compares TabIndex values against each other, so a gap in the numbers
        /// still keeps this order.
        /// </summary>
        private void SetTaborder()
        {
            try
            {
                //Organization
                txtorganisationName.TabIndex = 1;
                txtorganisationName.IsTabStop = true;
                txtlocality.TabIndex = 2;
                txtlocality.IsTabStop = true;
                txtstate.TabIndex = 3;
                txtstate.IsTabStop = true;
                txtcountryName.TabIndex = 4;
                txtcountryName.IsTabStop = true;
                btnsecuredpath.TabIndex = 5;
                btnsecuredpath.IsTabStop = true;

                //Contact
                Itemcontact.TabIndex = 6;
                Itemcontact.IsTabStop = true;
                txtadminname.TabIndex = 7;
                txtadminname.IsTabStop = true;
                txtcontactnumber.TabIndex = 8;
                txtcontactnumber.IsTabStop = true;
                txtemail.TabIndex = 9;
                txtemail.IsTabStop = true;

                //Manageability clnt
                tabitemmanageabilityconsole.TabIndex = 10;
                tabitemmanageabilityconsole.IsTabStop = true;
                txtmanagebilityhostname.TabIndex = 11;
                txtmanagebilityhostname.IsTabStop = true;
                btnselectcert.TabIndex = 13;
                btnselectcert.IsTabStop = true;
            }
            catch (Exception ex)
            {
                // A failure here only leaves the default tab order and is logged.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Saves the page as two files. The first is the organisation JSON, named after the trimmed
        /// organisation name, inside &lt;secure path&gt;\APPNAME\&lt;FolderName&gt;. The second is
        /// the root provisioning file, written by Writingrootobject. Last, the repository picks up
        /// the secure path that was just stored. Both callers check first that the organisation
        /// name is not empty, because that name becomes the file name.
        /// </summary>
        public void GenerateDatafile()
        {
            try
            {
                Log.Debug("Writing organization details file");
                Organization o = new Organization();

                // Serialize fills this string through its ref parameter, so it starts as null.
                string jsonData = null;
                o.Configuration.OrganizationName = txtorganisationName.Text.Trim();
                o.Configuration.City = txtlocality.Text.Trim();
                o.Configuration.State = txtstate.Text.Trim();
                o.Configuration.Country = txtcountryName.Text.Trim();
                o.Configuration.SecurePath = txtsecuredPath.Text.Trim();
                o.Configuration.AdminName = txtadminname.Text.Trim();
                o.Configuration.ContactNumber = txtcontactnumber.Text.Trim();
                o.Configuration.Email = txtemail.Text.Trim();
                o.Configuration.Hostname = txtmanagebilityhostname.Text as string;

                // The Organization's Configuration object receives every box's value before
                // serialising, so the file is a full snapshot of the page.
                JsonSerializable<Organization>.Serialize(o, ref jsonData);
                // The secure path chosen here is the one Writingrootobject stores, so the file is
                // written there even before SelectingsecuredPath has read it on a first run.
                Global.pathToFile = Path.Combine(txtsecuredPath.Text.Trim(), Global.APPNAME);
                // CreateDirectory builds any missing parent folders and does nothing if the folder
                // already exists, so the first save to a new secure path works. For example,
                // C:\Data with organisation North gives C:\Data\<APPNAME>\<FolderName>\North.
                Directory.CreateDirectory(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName")));
                // WriteAllText overwrites a file of the same name, so saving again replaces the
                // old details. After a rename, the file under the previous name stays where it
                // was.
                File.WriteAllText(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), txtorganisationName.Text.Trim()), jsonData);

                // The root file is written after the organisation file. A failure in the lines
                // above skips both writes and the path refresh, because everything shares one try
                // block.
                Writingrootobject();
                utilityRepository.SelectingsecuredPath();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so UserControl_Unloaded and the dialog
                // button carry on as if the save had worked.
                Log.WriteExceptionLog("Exception :" + ex.Message);  
            }
        }

        /// <summary>
        /// Keeps the root provisioning file in step with the page. If the file can be read, it is
        /// parsed and only the admin name, contact, timestamp, company name, secure path and host
        /// name are replaced, so any other settings in it survive. Otherwise a new ProvisioningData
        /// holding only these values is written. Both branches write to Global.fixedFilepath
        /// combined with Global.rootobjectFilepath.
        /// </summary>
        private void Writingrootobject()
        {
            try
            {
                Log.Debug("Writing admin details");
                ProvisioningData objProvisioningData = new ProvisioningData();
                var jsonData = null as string;
                var jsonRootObject = String.Empty;
                // GetProfilesJSON returns the file text through the ref string. A false result
                // sends control to the branch that builds a new object.
                if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonRootObject))
                {
                    // TypeNameHandling.None makes Json.NET ignore any $type hints in the file.
                    // ITAdminContact and managementConsole must come back non-null, or the
                    // assignments below throw and the catch logs the error without writing.
                    ProvisioningData objTemp = JsonConvert.DeserializeObject<ProvisioningData>(jsonRootObject, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    objTemp.ITAdminContact.AdminName = txtadminname.Text.Trim();
                    objTemp.Companyname = txtorganisationName.Text.Trim();
                    objTemp.ITAdminContact.AdminContact = txtcontactnumber.Text.Trim();
                    // DateTime.Now.ToString() uses the current culture's format, so how the stored
                    // stamp looks depends on the machine's regional settings.
                    objTemp.ITAdminContact.datetime = DateTime.Now.ToString();
                    // Stored as the APPNAME folder under the chosen path, which is the same folder
                    // GenerateDatafile writes the organisation file into.
                    objTemp.SecurePath = Path.Combine(txtsecuredPath.Text.Trim(), Global.APPNAME);
                    objTemp.managementConsole.Hostname = txtmanagebilityhostname.Text.Trim();
                    // Written with indented formatting, and the whole file is replaced by the
                    // updated object.
                    var json = JsonConvert.SerializeObject(objTemp, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), json);
                }
                else
                {
                    // These nested assignments need ITAdminContact and managementConsole to be
                    // created together with ProvisioningData. If either is null, the throw is
                    // logged and no file is written.
                    objProvisioningData.ITAdminContact.AdminName = txtadminname.Text.Trim();
                    objProvisioningData.ITAdminContact.AdminContact = txtcontactnumber.Text.Trim();
                    objProvisioningData.ITAdminContact.datetime = DateTime.Now.ToString();
                    objProvisioningData.Companyname = txtorganisationName.Text.Trim();
                    objProvisioningData.SecurePath = Path.Combine(txtsecuredPath.Text.Trim(), Global.APPNAME);
                    objProvisioningData.managementConsole.Hostname = txtmanagebilityhostname.Text.Trim();
                    JsonSerializable<ProvisioningData>.Serialize(objProvisioningData, ref jsonData);
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), jsonData);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);  
            }
        }

        /// <summary>
        /// Wired to tab changes in the XAML; it takes no action.
        /// </summary>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Saves the page first when an organisation name is present, so the dialog can read
        /// current files. It then blurs the main window, publishes the host name through the static
        /// field, and shows GenerateManageabilityDetails as a modal dialog owned by this page's
        /// window. After the dialog closes, the confirmation label appears if the dialog set
        /// isAdded or isGenerated. Otherwise the label keeps whatever visibility it had.
        /// </summary>
        private void btnselectmanageabilitycertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog reads the organisation file and the root settings, so the page is
                // saved first with what was just typed.
                if (txtorganisationName.Text != string.Empty)
                {
                    GenerateDatafile();
                }
                GenerateManageabilityDetails window = new GenerateManageabilityDetails
                {
                    Owner = Window.GetWindow(this)
                };
                utilityRepository.EnableblureffectonMainwindow();
                // This has to be set before ShowDialog, which blocks until the dialog is closed.
                manageabilityhostName = txtmanagebilityhostname.Text;
                var result = window.ShowDialog();
                // The dialog's flags are read only after ShowDialog returns, which is when the
                // user's choice is known.
                if (window.isAdded || window.isGenerated)
                {
                    lblmanageabilitycertificateadded.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Runs each time the page is shown. It clears Iscreatingnewbaseconfig and refreshes the
        /// secure path. It sets the main window's configuration icon to HealthAlert. If
        /// Global.settingsloadonfirsttimeOnlistviewselection is set, it refills the boxes from
        /// saved JSON. The two branches differ only in where they get the company name. It then
        /// mirrors the name to the main window, sets the tab order and the remaining labels, hides
        /// the locate link, and sets windowLoaded last.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string jsonName = string.Empty;
                // Cleared here so that UserControl_Unloaded saves, unless other code sets the flag
                // again while the page is open.
                Global.Iscreatingnewbaseconfig = false;
                string jsonData = String.Empty;
                // Runs before the profiles are read, so the reads below use the current secure
                // location.
                utilityRepository.SelectingsecuredPath();
                // Finds the main window by exact type equality; a subclass of MainWindow would not
                // match GetType().
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.GetType() == typeof(MainWindow))
                    {
                        (win as MainWindow).iconconfiguration.Kind = PackIconKind.HealthAlert;
                    }
                }
                if (!Global.IsListviewselection)
                {
                    if (Global.settingsloadonfirsttimeOnlistviewselection)
                    {
                        Log.Debug("Loading configuration values");
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonData))
                        {
                            // Uses the company name already held in Global.provisioningData, and
                            // parses the root file only when that name is null or empty.
                            jsonName = Global.provisioningData.Companyname;
                            if (String.IsNullOrEmpty(jsonName))
                            {
                                ProvisioningData objTemp = JsonConvert.DeserializeObject<ProvisioningData>(jsonData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                                jsonName = objTemp.Companyname;
                            }
                        }
                        // An empty name means there is no readable root file or no company in it,
                        // so the boxes keep their XAML defaults.
                        if (!String.IsNullOrEmpty(jsonName))
                        {
                            // The organisation file is looked up by the company name, which is the
                            // name GenerateDatafile gave that file.
                            if (utilityRepository.GetProfilesJSON(jsonName, ref jsonData))
                            {
                                Organization existingdata = JsonConvert.DeserializeObject<Organization>(jsonData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                                // Each assignment fires TextChanged, but windowLoaded is still
                                // false, so no warnings appear and Isconfigurationchanged stays
                                // false.
                                txtorganisationName.Text = existingdata.Configuration.OrganizationName;
                                txtlocality.Text = existingdata.Configuration.City;
                                txtstate.Text = existingdata.Configuration.State;
                                txtcountryName.Text = existingdata.Configuration.Country;
                                txtadminname.Text = existingdata.Configuration.AdminName;
                                txtcontactnumber.Text = existingdata.Configuration.ContactNumber;
                                txtemail.Text = existingdata.Configuration.Email;
                                txtsecuredPath.Text = existingdata.Configuration.SecurePath;
                                txtmanagebilityhostname.Text = existingdata.Configuration.Hostname;
                            }
                        }
                        // Cleared so that later loads skip the disk read and keep the current
                        // values, until other code sets the flag again.
                        Global.settingsloadonfirsttimeOnlistviewselection = false;
                    }
                }
                else
                {
                    if (Global.settingsloadonfirsttimeOnlistviewselection)
                    {
                        Log.Debug("Loading configuration values");
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonData))
                        {
                            // In this branch the company name always comes from the root file, and
                            // Global.provisioningData is not consulted.
                            ProvisioningData objTemp = JsonConvert.DeserializeObject<ProvisioningData>(jsonData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                            jsonName = objTemp.Companyname;
                        }
                        if (!String.IsNullOrEmpty(jsonName))
                        {
                            if (utilityRepository.GetProfilesJSON(jsonName, ref jsonData))
                            {
                                Organization existingdata = JsonConvert.DeserializeObject<Organization>(jsonData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                                txtorganisationName.Text = existingdata.Configuration.OrganizationName;
                                txtlocality.Text = existingdata.Configuration.City;
                                txtstate.Text = existingdata.Configuration.State;
                                txtcountryName.Text = existingdata.Configuration.Country;
                                txtadminname.Text = existingdata.Configuration.AdminName;
                                txtcontactnumber.Text = existingdata.Configuration.ContactNumber;
                                txtemail.Text = existingdata.Configuration.Email;
                                txtsecuredPath.Text = existingdata.Configuration.SecurePath;
                                txtmanagebilityhostname.Text = existingdata.Configuration.Hostname;
                            }
                        }
                        Global.settingsloadonfirsttimeOnlistviewselection = false;
                    }
                }
                // Mirrors the name even when nothing was loaded, so an empty box collapses the
                // main window's mirror text.
                Sendingorganizationnametomainpage();
                SetTaborder();

                txtLocateCerts_text.Text = Global.rmLookup.GetString("LocateMgmtCerts");

                lbladminname.Content = Global.rmLookup.GetString("lbl_admin_name");
                lbladmincontactno.Content = Global.rmLookup.GetString("lbl_admin_contact_no");
                lblemail.Content = Global.rmLookup.GetString("lbl_admin_email");

                // The link to the certificate folder stays hidden until a Generate succeeds on
                // this page.
                txtLocateCerts.Visibility = Visibility.Collapsed;
                

                // Set last, so that nothing written into the boxes above is treated as user input.
                windowLoaded = true;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :"+ ex.Message);
            }
        }

        /// <summary>
        /// After loading, checks the trimmed organisation name on every edit. At or above
        /// Global.OrganizationalUnitMAX_LENGTH it shows the max-limit warning and keeps focus. An
        /// empty name shows the not-blank warning with a red border. Any length in between hides
        /// the warning and resets the border. The trimmed name then goes to
        /// Global.strOrganizationname and to the main window's mirror, and the configuration is
        /// marked as changed.
        /// </summary>
        private void txtorganisationName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    int length = txtorganisationName.Text.Trim().Length;
                    // The test is >=, so reaching the limit is enough to warn: with a limit of N,
                    // typing the Nth non-space character shows the warning.
                    if (length >= Global.OrganizationalUnitMAX_LENGTH)
                    {
                        lbloraganizationname.Content = Global.rmLookup.GetString("War_Organization_MaxLimit");
                        lbloraganizationname.Visibility = Visibility.Visible;
                        // In the over-limit case the border keeps whatever colour it already had.
                        txtorganisationName.Focus();
                    }
                    else
                    {
                        if (length > 0)
                        {
                            lbloraganizationname.Visibility = Visibility.Hidden;
                            txtorganisationName.BorderBrush = Brushes.Silver;
                        }
                        else
                        {
                            lbloraganizationname.Content = Global.rmLookup.GetString("Organizationname_NotBlank");
                            lbloraganizationname.Visibility = Visibility.Visible;
                            txtorganisationName.BorderBrush = Brushes.Red;
                        }
                    }

                    Global.strOrganizationname = txtorganisationName.Text.Trim();
                    Sendingorganizationnametomainpage();

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);            
            }
        }
        /// <summary>
        /// Shows the organisation name in brackets on the main window, so North becomes " (North)".
        /// An empty box collapses the mirror and clears its text. The length test uses the
        /// untrimmed text, so a name made only of spaces still shows brackets around the spaces.
        /// </summary>
        private void Sendingorganizationnametomainpage()
        {
            try
            {
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.GetType() == typeof(MainWindow))
                    {
                        if (txtorganisationName.Text.Length > 0)
                        {
                            (win as MainWindow).organizationnamemirror.Visibility = Visibility.Visible;
                            (win as MainWindow).organizationnamemirror.Text = " (" + txtorganisationName.Text + ")";
                        }
                        else
                        {
                            (win as MainWindow).organizationnamemirror.Visibility = Visibility.Collapsed;
                            (win as MainWindow).organizationnamemirror.Text = String.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        private void Checkingsettingschanges()
        {
            // Only sets the flag. In this page, only the constructor clears it.
            Global.Isconfigurationchanged = true;
        }
        /// <summary>
        /// Above Global.LocalityNameMaxMAX_LENGTH the handler only pulls focus back. Otherwise an
        /// empty box gets the not-blank text and a red border, and anything else gets a silver
        /// border. The label's visibility is then decided by the trimmed length. For example, text
        /// made only of spaces ends with a silver border but a visible warning label.
        /// </summary>
        private void txtlocality_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    int length = txtlocality.Text.Trim().Length;
                    if (length > Global.LocalityNameMaxMAX_LENGTH)
                    {
                        txtlocality.Focus();
                    }
                    else
                    {
                        if (txtlocality.Text.Equals(String.Empty))
                        {
                            lbllocality.Content = Global.rmLookup.GetString("Locality_NotBlank");
                            txtlocality.BorderBrush = Brushes.Red;
                        }
                        else
                        {
                            txtlocality.BorderBrush = Brushes.Silver;
                        }
                    }

                    if (length > 0)
                    {
                        lbllocality.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        lbllocality.Visibility = Visibility.Visible;
                    }
                    // Stored untrimmed, unlike the organisation name.
                    Global.strCityname = txtlocality.Text;

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same steps as the locality handler with the state limit and label. For
        /// example, "  " leaves a silver border and a visible label, and the untrimmed text is
        /// stored in Global.strStatename.
        /// </summary>
        private void txtstate_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    int length = txtstate.Text.Trim().Length;
                    if (length > Global.StateOrProvinceNameMAX_LENGTH)
                    {
                        txtstate.Focus();
                    }
                    else
                    {
                        if (txtstate.Text.Equals(String.Empty))
                        {
                            lblstatewarning.Content = Global.rmLookup.GetString("State_NotBlank");
                            txtstate.BorderBrush = Brushes.Red;
                        }
                        else
                        {
                            txtstate.BorderBrush = Brushes.Silver;
                        }
                    }
                    if (length > 0)
                    {
                        lblstatewarning.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        lblstatewarning.Visibility = Visibility.Visible;
                    }
                    Global.strStatename = txtstate.Text;

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Only a trimmed length exactly equal to Global.CountryNameMAX_LENGTH clears the warning.
        /// An untrimmed length below the limit shows the not-blank warning with a red border. A
        /// longer entry changes neither the border nor the label. In all three cases focus returns
        /// to the box and the value is stored.
        /// </summary>
        private void txtcountryName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    int length = txtcountryName.Text.Trim().Length;
                    if (length == Global.CountryNameMAX_LENGTH)
                    {
                        txtcountryName.BorderBrush = Brushes.Silver;
                        lblcountrynamewarning.Visibility = Visibility.Hidden;
                        txtcountryName.Focus();
                    }
                    else if (txtcountryName.Text.Length < Global.CountryNameMAX_LENGTH)
                    {
                        lblcountrynamewarning.Content = Global.rmLookup.GetString("Country_NotBlank");
                        txtcountryName.BorderBrush = Brushes.Red;
                        lblcountrynamewarning.Visibility = Visibility.Visible;
                        txtcountryName.Focus();
                    }
                    Global.strCountryname = txtcountryName.Text;

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// When leaving the page, saves it unless a new base configuration is being created. It
        /// also skips the save when the page was reached through list-view selection, or when the
        /// organisation name is blank, since that name would be the file name. The step check and
        /// the summary update run whenever Iscreatingnewbaseconfig is false, even if no save
        /// happened.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Global.Iscreatingnewbaseconfig)
                {
                    if (!Global.IsListviewselection)
                    {
                        if (txtorganisationName.Text != string.Empty)
                        {
                            GenerateDatafile();
                        }
                    }
                    utilityRepository.Checkstepscompleted();
                    utilityRepository.Enablesummary();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        
        private void txtstate_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks a typed chunk unless its first character is an ASCII letter, a space or a
            // hyphen. The pattern is anchored only at the start, so only the beginning of each
            // chunk is tested.
            if (!Regex.IsMatch(e.Text, "^[a-zA-Z -]"))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// After loading, runs the format and length checks, which mostly decide focus and the
        /// warning text. The final block then sets the border and label from whether the trimmed
        /// text is blank. Any non-blank text ends with the label hidden and a silver border. Blank
        /// text ends with the empty-address message shown in red. Regex checking of the address
        /// happens later, in ValidateEmailId during Generate.
        /// </summary>
        private void txtemail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    if (Validations.IsValidEmailAddress(txtemail.Text.Trim()))
                    {
                        

                        if (txtemail.Text.Length > Global.EmailAddressMax_LENGTH)
                        {
                            txtemail.BorderBrush = Brushes.Silver;
                            txtemail.Focus();
                        }
                        else if (txtemail.Text.Length < Global.EmailAddressMin_LENGTH)
                        {
                            // The label is only switched on when the border is not already red;
                            // its text is replaced either way.
                            if (!txtemail.BorderBrush.Equals(Brushes.Red))
                            {
                                lblemailwarning.Visibility = Visibility.Visible;
                            }
                            lblemailwarning.Content = Global.rmLookup.GetString("Emailmincharacter");
                            txtemail.BorderBrush = Brushes.Red;
                            txtemail.Focus();
                        }
                        else
                        {
                            lblemailwarning.Visibility = Visibility.Collapsed;
                            txtemail.BorderBrush = Brushes.Silver;
                        }
                    }
                    else
                    {
                        if (!txtemail.BorderBrush.Equals(Brushes.Red))
                        {
                            txtemail.BorderBrush = Brushes.Red;
                        }
                        txtemail.Focus();
                    }

                    if (txtemail.Text.Trim().Length > 0)
                    {
                        lblemailwarning.Visibility = Visibility.Hidden;
                        txtemail.BorderBrush = Brushes.Silver;
                    }
                    else
                    {
                        lblemailwarning.Content = Global.rmLookup.GetString("Emailaddress_Empty");
                        lblemailwarning.Visibility = Visibility.Visible;
                        txtemail.BorderBrush = Brushes.Red;
                    }

                    Checkingsettingschanges();

                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);         
            }
        }

        /// <summary>
        /// Only toggles the warning label on the trimmed length. The border is never changed here,
        /// and no Global value is updated.
        /// </summary>
        private void txtcontactnumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    if (txtcontactnumber.Text.Trim().Length > 0)
                    {
                        lblcontactnumberwarning.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        lblcontactnumberwarning.Content = Global.rmLookup.GetString("Contact_NotBlank");
                        lblcontactnumberwarning.Visibility = Visibility.Visible;
                    }

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        private void txtcontactnumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Cancels any typed chunk that contains a non-digit, so keyboard input can only add
            // 0-9.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void txtadminname_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    if (txtadminname.Text.Trim().Length > 0)
                    {
                        lbladminnamewarning.Visibility = Visibility.Hidden;
                        txtadminname.BorderBrush = Brushes.Silver;
                    }
                    else
                    {
                        lbladminnamewarning.Content = Global.rmLookup.GetString("Adminname_NotBlank");
                        lbladminnamewarning.Visibility = Visibility.Visible;
                        txtadminname.BorderBrush = Brushes.Red;
                    }

                    Checkingsettingschanges();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Builds a character class from all characters that .NET reports as invalid in file names
        /// or paths. Regex.Escape keeps characters such as \ * ? | literal inside the brackets. Any
        /// typed chunk containing one of them is cancelled, because the organisation name becomes a
        /// file name in GenerateDatafile. A blocked chunk opens the explanatory tooltip. An allowed
        /// chunk closes it.
        /// </summary>
        private void txtorganisationName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                var invalidFilenameChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regexSearch = new Regex(string.Format("[{0}]", Regex.Escape(invalidFilenameChars)));
                txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                e.Handled = regexSearch.IsMatch(e.Text);
                if (e.Handled)
                {
                    tooltip.IsOpen = true;
                    // The tooltip closes after 50 seconds, or earlier on mouse leave or on the
                    // next allowed chunk. FromCurrentSynchronizationContext runs the close on the
                    // UI thread, where the tooltip belongs.
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith(t => tooltip.IsOpen = false, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Repeats the same character check on the whole current text rather than on the typed
        /// chunk. If the box already holds a forbidden character, the tooltip opens again on each
        /// key.
        /// </summary>
        private void txtorganisationName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var invalidFilenameChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regexSearch = new Regex(string.Format("[{0}]", Regex.Escape(invalidFilenameChars)));
                txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                e.Handled = regexSearch.IsMatch(txtorganisationName.Text);
                if (e.Handled)
                {
                    tooltip.IsOpen = true;
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith(t => tooltip.IsOpen = false, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        private void txtorganisationName_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// Uses the WinForms FolderBrowserDialog and starts it at My Documents. Only an OK result
        /// with a non-empty path replaces the box text; the path is normalised by GetFullPath and
        /// its warning is cleared. Cancelling keeps the old path.
        /// </summary>
        private void btnsecuredpath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
                folderDlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                System.Windows.Forms.DialogResult result = folderDlg.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK && !folderDlg.SelectedPath.Equals(String.Empty))
                {
                    txtsecuredPath.Text = Path.GetFullPath(folderDlg.SelectedPath);
                    lblsecuredpathwarning.Visibility = Visibility.Collapsed;
                    txtsecuredPath.BorderBrush = Brushes.Silver;
                }


            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtorganisationName_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes the tooltip early instead of waiting for the delayed close.
            tooltip.IsOpen = false;
        }

        /// <summary>
        /// Hides the organisation warning once the box holds non-blank text. It never shows a
        /// warning itself.
        /// </summary>
        private void txtorganisationName_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (windowLoaded)
                {
                    if (txtorganisationName.Text.Trim().Length > 0)
                    {
                        lbloraganizationname.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtmanagebilityportnumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Cancels any typed chunk that contains a non-digit, as the contact-number box does.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

       
        /// <summary>
        /// Fills a new Mgmt_Fields during validation, so certificate creation only receives trimmed
        /// values that passed every check. The openssl run then takes place on the UI thread.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            Mgmt_Fields fields = new Mgmt_Fields();

            if( ValidateAllFields(fields) )
            {
                GenerateMgmtConsoleCerts(fields);
            }
        }

        /// <summary>
        /// Resets every border and warning first. It then checks the fields in order and stops at
        /// the first failure, showing only that field's warning and switching tabcontrol to the tab
        /// that holds it: 0 for the organisation fields, 1 for email. A blank host name shows its
        /// warning without changing tabs. On true, every value that CreateMgmtConsoleCerts reads
        /// has been trimmed and copied.
        /// </summary>
        private bool ValidateAllFields(Mgmt_Fields mgmtFields)
        {
            txtorganisationName.BorderBrush = Brushes.Silver;
            txtlocality.BorderBrush = Brushes.Silver;
            txtstate.BorderBrush = Brushes.Silver;
            txtcountryName.BorderBrush = Brushes.Silver;
            txtsecuredPath.BorderBrush = Brushes.Silver;
            txtemail.BorderBrush = Brushes.Silver;
            txtmanagebilityhostname.BorderBrush = Brushes.Silver;

            lbloraganizationname.Visibility = Visibility.Collapsed;
            lbllocality.Visibility = Visibility.Collapsed;
            lblstatewarning.Visibility = Visibility.Collapsed;
            lblcountrynamewarning.Visibility = Visibility.Collapsed;
            lblsecuredpathwarning.Visibility = Visibility.Collapsed;
            lblemailwarning.Visibility = Visibility.Collapsed;
            lblmanagebilityhostnamewarning.Visibility = Visibility.Collapsed;

            mgmtFields.strOrganizationName = txtorganisationName.Text.Trim();
            if (String.IsNullOrEmpty(mgmtFields.strOrganizationName))
            {
                txtorganisationName.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 0;
                lbloraganizationname.Content = Global.rmLookup.GetString("Organizationname_NotBlank");
                lbloraganizationname.Visibility = Visibility.Visible;
                return false;
            }

            mgmtFields.strCity = txtlocality.Text.Trim();
            if (String.IsNullOrEmpty(mgmtFields.strCity))
            {
                txtlocality.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 0;
                lbllocality.Content = Global.rmLookup.GetString("Locality_NotBlank");
                lbllocality.Visibility = Visibility.Visible;
                return false;
            }

            mgmtFields.strState = txtstate.Text.Trim();
            if (String.IsNullOrEmpty(mgmtFields.strState))
            {
                txtstate.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 0;
                lblstatewarning.Content = Global.rmLookup.GetString("State_NotBlank");
                lblstatewarning.Visibility = Visibility.Visible;
                return false;
            }

            mgmtFields.strCountryCode = txtcountryName.Text.Trim();
            // The trimmed country must have at least Global.CountryNameMAX_LENGTH characters. The
            // typing handler treats exactly that length as valid.
            if (String.IsNullOrEmpty(mgmtFields.strCountryCode) || mgmtFields.strCountryCode.Length < Global.CountryNameMAX_LENGTH)
            {
                txtcountryName.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 0;
                lblcountrynamewarning.Visibility = Visibility.Visible;
                lblcountrynamewarning.Content = Global.rmLookup.GetString("Country_NotBlank");
                return false;
            }

            // The secure path also serves as the certificate root, under which the
            // ManageabilityCertificates folder is made.
            mgmtFields.strMgmtCertsPath = txtsecuredPath.Text.Trim();
            if (String.IsNullOrEmpty(mgmtFields.strMgmtCertsPath))
            {
                txtsecuredPath.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 0;
                lblsecuredpathwarning.Content = Global.rmLookup.GetString("Securedpath_NotBlank");
                lblsecuredpathwarning.Visibility = Visibility.Visible;
                return false;
            }

            mgmtFields.strEmail = txtemail.Text.Trim();
            // ValidateEmailId returns 1 for a match, 0 for a mismatch and 2 for empty input or any
            // exception. Only 0 fails here, and an empty address is caught by the IsNullOrEmpty
            // test.
            int result = ValidateEmailId(mgmtFields.strEmail);
            if ( String.IsNullOrEmpty(mgmtFields.strEmail) || result==0)
            {
                txtemail.BorderBrush = Brushes.Red;
                this.tabcontrol.SelectedIndex = 1;
                lblemailwarning.Content = Global.rmLookup.GetString("Email_invalid");
                lblemailwarning.Visibility = Visibility.Visible;
                return false;
            }

            // This value becomes the CN of the certificate subject.
            mgmtFields.strCommonName = txtmanagebilityhostname.Text.Trim();
            if (String.IsNullOrEmpty(mgmtFields.strCommonName))
            {
                txtmanagebilityhostname.BorderBrush = Brushes.Red;
                lblmanagebilityhostnamewarning.Content = Global.rmLookup.GetString("HostNamenotblank");
                lblmanagebilityhostnamewarning.Visibility = Visibility.Visible;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Plain carrier of field values from ValidateAllFields to CreateMgmtConsoleCerts. Every
        /// field starts as an empty string rather than null.
        /// </summary>
        public class Mgmt_Fields
        {
            public string strOrganizationName = string.Empty;
            public string strCity = string.Empty;
            public string strState = string.Empty;
            public string strCountryCode = string.Empty;
            public string strSecurePath = string.Empty;
            public string strEmail = string.Empty;
            public string strCommonName = string.Empty ;
            public string strMgmtCertsPath = string.Empty;
            
        }
        /// <summary>
        /// Validation of email address using  regular expression
        /// </summary>
        /// <param name="emailId"></param>
        /// <returns></returns>
        public int ValidateEmailId(string emailId)
        {
            // Logs the full address before matching it.
            Log.Info("Validating email address with regular expression, email - " + emailId);
            try
            {
                Regex oEmailRex;
                oEmailRex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
                if (emailId.Length > 0)
                {
                    if (!oEmailRex.IsMatch(emailId))
                    {
                        return 0;
                    }
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);   
            }

            // Reached for an empty address, and also after any exception; a null emailId throws on
            // .Length, is logged, and ends here too.
            return 2; //email is null
        }

        /// <summary>
        /// Each value is placed inside the double-quoted -subj argument. A quote would end that
        /// argument early, and a trailing backslash would escape the closing quote under Windows
        /// command-line parsing. So quotes are removed and trailing backslashes trimmed: Dept\\
        /// becomes Dept, and a"b becomes ab. Null or empty input is returned unchanged.
        /// </summary>
        private static string SanitizeSubjectValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace("\"", string.Empty).TrimEnd('\\');
        }

        /// <summary>
        /// Catches any exception from certificate creation and counts it as a failure. The
        /// host-name warning label is reused as the result message: green with the locate link
        /// shown on success, red with the link hidden on failure.
        /// </summary>
        private void GenerateMgmtConsoleCerts(Mgmt_Fields mgmtFields)
        {
            bool result = false;
            try
            {
                result = CreateMgmtConsoleCerts(mgmtFields, out strBaseCertificatePath);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

            if (result == true)
            {
                lblmanagebilityhostnamewarning.Content = Global.rmLookup.GetString("ManageabilityCertsGenerated");
                // The colour stays set after this, so the next text placed on the label keeps it
                // until it is changed here again.
                lblmanagebilityhostnamewarning.Foreground = Brushes.Green;
                lblmanagebilityhostnamewarning.Visibility = Visibility.Visible;
                txtLocateCerts.Visibility = Visibility.Visible;
                
            }
            else
            {
                lblmanagebilityhostnamewarning.Content = Global.rmLookup.GetString("ManageabilityCertsGenerated_Fail");
                lblmanagebilityhostnamewarning.Foreground = Brushes.Red;
                lblmanagebilityhostnamewarning.Visibility = Visibility.Visible;
                txtLocateCerts.Visibility = Visibility.Collapsed;
                

            }
        }

        /// <summary>
        /// Runs openssl to make the manageability console certificate (admpcert.crt) and key
        /// (admpkey.key) in strMgmtCertsPath\FolderName\ManageabilityCertificates, the folder it
        /// returns; it touches no control, so it also runs on a worker task.
        /// </summary>
        internal static bool CreateMgmtConsoleCerts(Mgmt_Fields mgmtFields, out string strBaseCertificatePath)
        {
            // A double quote used to wrap the output paths, so paths containing spaces stay single
            // arguments.
            string q = "\"";

            // Any earlier ManageabilityCertificates folder is deleted with its contents, so an old
            // certificate and key never sit beside the new pair. If a file there is locked, Delete
            // throws and the caller reports failure.
            strBaseCertificatePath = Path.Combine(mgmtFields.strMgmtCertsPath, ConfigurationManager.AppSettings.Get("FolderName"), "ManageabilityCertificates");
            if (System.IO.Directory.Exists(strBaseCertificatePath))
                System.IO.Directory.Delete(strBaseCertificatePath, true);

            System.IO.Directory.CreateDirectory(strBaseCertificatePath);

            // openssl.exe, openssl.ini and openssl.cnf are looked for in an openssl folder next to
            // the entry assembly.
            string opensslToolFolder = System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) , "openssl");
            string opensslIni = System.IO.Path.Combine(opensslToolFolder, "openssl.ini");
            string opensslexe = System.IO.Path.Combine(opensslToolFolder, "openssl.exe");
            string opensslcnf = System.IO.Path.Combine(opensslToolFolder, "openssl.cnf");

            String custOpensslIni = System.IO.Path.Combine(strBaseCertificatePath, "openssl.ini");
            // The ini is copied into the output folder, replacing any copy already there.
            System.IO.File.Copy(opensslIni, custOpensslIni, true);

            string _fmsCertPath = System.IO.Path.Combine(strBaseCertificatePath, "admpcert.crt");
            // The quoted forms go on the command line, while the unquoted paths are only used to
            // build them.
            string _fmsCertPath1 = q + _fmsCertPath + q;
            string _fmsKeyPath = System.IO.Path.Combine(strBaseCertificatePath, "admpkey.key");
            string _fmsKeyPath1 = q + _fmsKeyPath + q;

            List<Tuple<string, string>> Commands = new List<Tuple<string, string>>();

            Commands.Add(new Tuple<string, string>(opensslexe, "req -x509 -newkey rsa:2048 -out " + _fmsCertPath1 + " -keyout " + _fmsKeyPath1 + " -nodes -days 365 -config \"" + opensslcnf + "\" -subj \"/O="
                                                    + SanitizeSubjectValue(mgmtFields.strOrganizationName)
                                                    + "/OU=IT Department/emailAddress="
                                                    + SanitizeSubjectValue(mgmtFields.strEmail)
                                                    + "/L=" + SanitizeSubjectValue(mgmtFields.strCity)
                                                    + "/ST=" + SanitizeSubjectValue(mgmtFields.strState)
                                                    + "/C=" + SanitizeSubjectValue(mgmtFields.strCountryCode)
                                                    + "/CN=" + SanitizeSubjectValue(mgmtFields.strCommonName) + "\""));

            bool result = false;
            // result holds the outcome of the last command run; with the one command listed, it is
            // that command's outcome.
            foreach (var command in Commands)
            {
                result = Utils.RunCommands(strBaseCertificatePath, command.Item1, command.Item2);
            }
            return result;
        }

        /// <summary>
        /// Opens Explorer on the folder from the last Generate. Nothing happens if no Generate has
        /// run, or if the folder has since been removed.
        /// </summary>
        private void txtLocateCerts_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log.Info("Opening ADMP Certificates - " + strBaseCertificatePath);
                if (strBaseCertificatePath != string.Empty)
                {
                    if (System.IO.Directory.Exists(strBaseCertificatePath) == true)
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strBaseCertificatePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
    }
}
