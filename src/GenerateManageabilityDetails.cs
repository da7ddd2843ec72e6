/*
 * Sets the management console certificate path, host name and port in the root provisioning
 * settings. A toggle chooses the mode: checked generates a new certificate from the organisation's
 * details, and unchecked shows a grid to browse for an existing .pem file. btnadd_Click branches
 * on the toggle. Both branches deserialize the root settings, set the three fields, and write the
 * whole object back. The host name and port come from static members of GenerateCertificate. The
 * window closes after either branch, and closing removes the blur on the main window.
 */
namespace RenteVik
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    using RenteVik.Interface;
    using RenteVik.Repository;

    using Microsoft.Win32;
    using Newtonsoft.Json;

    /// <summary>
    /// Interaction logic for GenerateManageabilityDetails.xaml
    /// </summary>
    public partial class GenerateManageabilityDetails : Window
    {
        /// <summary>
        /// Set together with isGenerated, only after the settings file was written. Both are public
        /// so the opener can read them after close.
        /// </summary>
        public bool isAdded = false;
        public bool isGenerated = false;
        /// <summary>
        /// Set in Window_Loaded. Until then the toggle handlers do nothing, so browse_Grid keeps
        /// the visibility it starts with.
        /// </summary>
        public bool isWindowloaded = false;
        private IUtilityRepository utilityRepository;

        public GenerateManageabilityDetails()
        {
            this.InitializeComponent();
            this.Resourcesettings();
            this.PreviewKeyDown += this.HandleEsc;
            this.utilityRepository = new UtilityRepository();
        }

        private void Resourcesettings()
        {
            this.Title = Global.rmLookup.GetString("Title_manageabilitydetails");
            this.btnadd.Content = Global.rmLookup.GetString("btnadd");
            this.btncertificatepath.Content = Global.rmLookup.GetString("btn_browse");
            this.lblcertificatepath.Content = Global.rmLookup.GetString("lblcertificatepath");
            this.txtcertificatepath.ToolTip = Global.rmLookup.GetString("tt_txtcertificatepath");
            this.lblgeneratemanageabilitycertificate.Content = Global.rmLookup.GetString("lblgeneratemanageabilitycertificate");
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Generate mode hides the browse grid and empties the chosen path.
        /// </summary>
        private void TogglemanageabilityCertificates_Checked(object sender, RoutedEventArgs e)
        {
            if (this.isWindowloaded)
            {
                this.browse_Grid.Visibility = Visibility.Collapsed;
                this.Clearcontrols();
            }
        }

        private void Clearcontrols()
        {
            this.txtcertificatepath.Text = string.Empty;
            this.lblcertificatepathwarning.Visibility = Visibility.Collapsed;
            this.txtcertificatepath.BorderBrush = Brushes.Silver;
        }

        /// <summary>
        /// Browse mode shows the grid for picking a .pem file, starting from an empty path.
        /// </summary>
        private void TogglemanageabilityCertificates_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.isWindowloaded)
            {
                this.browse_Grid.Visibility = Visibility.Visible;
                this.Clearcontrols();
            }
        }

        /// <summary>
        /// Fills the certificate box from a file dialog limited to *.pem. On cancel FileName is
        /// empty and the box is cleared.
        /// </summary>
        private void btncertificatepath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog chooseFile = new OpenFileDialog();
                chooseFile.Reset();
                chooseFile.Filter = "Pem files (*.pem)|*.pem";
                chooseFile.ShowDialog();
                if (!chooseFile.FileName.Equals(String.Empty))
                {
                    // Typed names can escape the filter, so the extension is checked again without
                    // regard to case. For example, "console.PEM" is accepted.
                    if (Path.GetExtension(chooseFile.FileName).ToLower() == ".pem")
                    {
                        txtcertificatepath.Text = Path.GetFullPath(chooseFile.FileName);
                        txtcertificatepath.BorderBrush = Brushes.Silver;
                        lblcertificatepathwarning.Content = String.Empty;
                    }
                    else
                    {
                        lblcertificatepathwarning.Content = Global.rmLookup.GetString("war_validcertificate");
                        txtcertificatepath.Text = string.Empty;
                        txtcertificatepath.Focus();
                        txtcertificatepath.BorderBrush = Brushes.Red;
                        return;
                    }

                }
                else
                {
                    txtcertificatepath.Text = String.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// The only rule is a non-empty path. If an exception occurs, the value reached so far is
        /// returned.
        /// </summary>
        private bool ValidateInputs()
        {
            Log.Info("Validating managebility inputs.");
            bool isValidated = true;

            try
            {
 
                txtcertificatepath.BorderBrush = Brushes.Silver;
                lblcertificatepathwarning.Content = String.Empty;
                if (txtcertificatepath.Text.Equals(string.Empty))
                {
                    lblcertificatepathwarning.Visibility = Visibility.Visible;
                    lblcertificatepathwarning.Content = Global.rmLookup.GetString("war_validcertificate");
                    txtcertificatepath.BorderBrush = Brushes.Red;
                    isValidated = false;

                }
            }
            catch (Exception e)
            {
                Log.WriteExceptionLog("Exception :" + e.Message);
            }
            return isValidated;
        }

        private async void btnadd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked is a nullable bool, so only an explicit false takes the browse branch.
                // Both true and null go to generation.
                if (this.TogglemanageabilityCertificates.IsChecked == false)
                {
                    if (this.ValidateInputs())
                    {
                        // The settings write below runs on the UI thread, so the busy state may
                        // not repaint before the window closes.
                        this.gridinputs.Effect = new BlurEffect();
                        this.gridinputs.IsEnabled = false;
                        this.busyicon.Visibility = Visibility.Visible;
                        String jsonString = String.Empty;
                        if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonString))
                        {
                            ProvisioningData myDeserializedClass = JsonConvert.DeserializeObject<ProvisioningData>(jsonString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                            myDeserializedClass.managementConsole.CERT_File_Path= this.txtcertificatepath.Text;
                            myDeserializedClass.managementConsole.Hostname = GenerateCertificate.manageabilityhostName;
                            myDeserializedClass.managementConsole.PortNumber = GenerateCertificate.managebilityportNumber;
                            string converted_MyDeserializedClass_toJSON = JsonConvert.SerializeObject(myDeserializedClass, Formatting.Indented);
                            File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), converted_MyDeserializedClass_toJSON);
                            this.isAdded = true;
                            this.isGenerated = true;
                        }
                        // Closes even if reading the settings failed, leaving both flags false.
                        // Failed validation keeps the window open instead.
                        this.Close();
                    }
                }
                else
                {
                    this.gridinputs.Effect = new BlurEffect();
                    this.gridinputs.IsEnabled = false;
                    this.busyicon.Visibility = Visibility.Visible;
                    // Certificate creation runs on the thread pool while the inputs are blurred
                    // and disabled. The window closes afterwards, whatever the outcome.
                    await Task.Factory.StartNew(() => { this.GenerateManageabilityCertKeys(); });
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Generates the manageability console certificate and key for the host name typed on the
        /// Home page, with the organisation's details, and records them in the root settings as
        /// the browse branch of btnadd_Click does. It runs on a worker task, so it touches no
        /// control.
        /// </summary>
        private void GenerateManageabilityCertKeys()
        {
            try
            {
                String jsonString = String.Empty;
                String organizationJson = String.Empty;
                if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonString))
                {
                    ProvisioningData myDeserializedClass = JsonConvert.DeserializeObject<ProvisioningData>(jsonString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    // The company name stored in the root settings is the key for a second JSON
                    // document holding the organisation's details.
                    if (this.utilityRepository.GetProfilesJSON(myDeserializedClass.Companyname, ref organizationJson))
                    {
                        Configuration organization = JsonConvert.DeserializeObject<Organization>(organizationJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None }).Configuration;
                        // The organisation supplies the certificate subject fields and the output
                        // folder (SecurePath). The common name is the manageability host name.
                        GenerateCertificate.Mgmt_Fields fields = new GenerateCertificate.Mgmt_Fields
                        {
                            strOrganizationName = organization.OrganizationName,
                            strCity = organization.City,
                            strState = organization.State,
                            strCountryCode = organization.Country,
                            strEmail = organization.Email,
                            strCommonName = GenerateCertificate.manageabilityhostName,
                            strMgmtCertsPath = organization.SecurePath
                        };
                        // On success certificatePath names a folder. The recorded path is
                        // admpcert.crt inside it, not a .pem as in the browse branch.
                        if (GenerateCertificate.CreateMgmtConsoleCerts(fields, out string certificatePath))
                        {
                            myDeserializedClass.managementConsole.CERT_File_Path = Path.Combine(certificatePath, "admpcert.crt");
                            myDeserializedClass.managementConsole.Hostname = GenerateCertificate.manageabilityhostName;
                            myDeserializedClass.managementConsole.PortNumber = GenerateCertificate.managebilityportNumber;
                            string converted_MyDeserializedClass_toJSON = JsonConvert.SerializeObject(myDeserializedClass, Formatting.Indented);
                            File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), converted_MyDeserializedClass_toJSON);
                            this.isAdded = true;
                            this.isGenerated = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so isAdded and isGenerated stay false and the
                // settings file is left untouched.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on every close path, including Escape, and removes the main window's blur.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.utilityRepository.DisableblureffectonMainwindow();
        }

        /// <summary>
        /// From here on the toggle handlers switch grids and clear the path.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.isWindowloaded = true;
        }
    }
}
