/*
 * Shows the summary page after a package is generated and opens package folders and files in
 * Explorer when their links are clicked. The constructor fills all static label text from resource
 * keys. Each time the control loads, it rereads the saved profile JSON to show the company,
 * package and base profile names, and it sets cloud link visibility from Global.provisioningData.
 * The click handlers build paths from strPackagePath plus strPackageName, or from
 * Global.pathToFile for the base profile. Each handler opens the path only if it exists, and it
 * logs any exception instead of letting it reach the UI. The classes after Result form the
 * ProvisioningData tree that the JSON is read into.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Configuration;
using RenteVik.Interface;
using RenteVik.Repository;

namespace RenteVik
{

    /// <summary>
    /// Interaction logic for Result.xaml
    /// </summary>
    public partial class Result
    {
        /// <summary>
        /// Root folder that holds generated packages. Every link except the base profile one
        /// combines it with strPackageName, so it must be assigned before a link is clicked. For
        /// example, "C:\Out" with "Pkg1" gives "C:\Out\Pkg1". Left empty, Path.Combine drops it and
        /// the path becomes relative.
        /// </summary>
        public string strPackagePath = string.Empty;

        /// <summary>
        /// Filled from PackageName in the profile JSON on each load. Until the first load
        /// completes, it stays empty and the links point one level too high.
        /// </summary>
        public string strPackageName = string.Empty;

        /// <summary>
        /// Holds the company name read on load. It is typed object, so any use needs a cast.
        /// </summary>
        private object comanyName;

        /// <summary>
        /// Receives the JSON text through the ref argument of GetProfilesJSON. It is reused by both
        /// the load handler and the base profile click, so it keeps the last text read.
        /// </summary>
        private string json = string.Empty;

        private IUtilityRepository utilityRepository;

        /// <summary>
        /// The label text is set here, before the control is shown. UserControl_Loaded later adds
        /// only the data-driven values.
        /// </summary>
        public Result()
        {
            this.InitializeComponent();
            this.utilityRepository = new UtilityRepository();
            this.Resourcesettings();
            Log.Debug("Result page initialized");
        }

        /// <summary>
        /// Initializes the Result Window
        /// </summary>
        private void Resourcesettings()
        {
            // Each label gets its text by key lookup. A missing key leaves whatever GetString
            // returns, and no exception is raised here.
            this.txtprovisioningpackage.Text = Global.rmLookup.GetString("txtprovisioningpackage");
            this.txtsummary.Text = Global.rmLookup.GetString("result_txtsummary");
            this.txtconfiguration_header.Text = Global.rmLookup.GetString("txtconfiguration_header");
            this.txtpackage.Text = Global.rmLookup.GetString("result_txtpackage");
            this.result_cryptoname.Text = Global.rmLookup.GetString("result_cryptoname");
            this.result_packagename.Text = Global.rmLookup.GetString("result_packagename");
            this.result_tlscertificate.Text = Global.rmLookup.GetString("result_tlscertificate");
            this.result_managednodecertificate.Text = Global.rmLookup.GetString("result_managednodecertificate");
            this.txtmanagednodecertificate.Text = Global.rmLookup.GetString("txtmanagednodecertificate");
            this.txtconsolecertificate.Text = Global.rmLookup.GetString("txtconsolecertificate");
            this.result_txtconsolecertificate.Text = Global.rmLookup.GetString("result_txtconsolecertificate");
            this.txtfurtherinstruction.Text = Global.rmLookup.GetString("txtfurtherinstruction");
            this.result_txtreadme.Text = Global.rmLookup.GetString("result_txtreadme");
            this.result_cloudcertificate.Text = Global.rmLookup.GetString("lblcloudCertificates");
            this.result_txtCloudCertificates.Text = Global.rmLookup.GetString("result_txtcloudcertificates");
            this.txtnextsteps.Text = Global.rmLookup.GetString("txtnextsteps");
            this.nextsteps_1.Text = Global.rmLookup.GetString("nextsteps_1");
            this.nextsteps_2.Text = Global.rmLookup.GetString("nextsteps_2");
            this.certificate.Text = Global.rmLookup.GetString("certificate");
            this.nextsteps_3.Text = Global.rmLookup.GetString("nextsteps_3");
        }

        /// <summary>
        /// Handles the event when the result page is loaded
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("User controls loaded for results tab.");
            try
            {
                // Visibility comes from the in-memory Global.provisioningData, not from the JSON
                // read below. The comparison with true also works if the flag is a nullable bool,
                // where null collapses the row.
                if (Global.provisioningData.cloudDetails.IscloudManagebilityenabled == true)
                {
                    // Only the label and the outer TextBlock holding the hyperlink are toggled.
                    // Collapsed removes the whole row from the layout.
                    this.result_cloudcertificate.Visibility = Visibility.Visible;
                    this.txtCloudCertificates.Visibility = Visibility.Visible;
                }
                else
                {
                    this.result_cloudcertificate.Visibility = Visibility.Collapsed;
                    this.txtCloudCertificates.Visibility = Visibility.Collapsed;
                }
                
                // The JSON is read again on every Loaded event. WPF can raise Loaded more than
                // once, for example when the control is re-added to the tree, so the values shown
                // always match the file at that moment. If the read reports false, the name fields
                // keep their previous text.
                if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref this.json))
                {                    
                    // TypeNameHandling.None makes Newtonsoft ignore any type name metadata in the
                    // JSON. Every object is therefore built as its declared type, so a WiFiProfile
                    // property is read as the base class even if the text came from a subclass.
                    var readObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ProvisioningData>(this.json, new Newtonsoft.Json.JsonSerializerSettings
                    {
                        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None
                    });                   
                    // If the JSON text is "null", readObject is null. The access then throws, and
                    // the catch below logs it, leaving the labels unchanged.
                    this.comanyName = readObject.Companyname;
                    this.txtsettings.Text = readObject.Companyname;
                    this.strPackageName = readObject.PackageName;
                    // On a later run no path is handed in by Generate; the saved one is used.
                    if (string.IsNullOrEmpty(this.strPackagePath))
                    {
                        this.strPackagePath = readObject.PackagePath;
                    }
                    this.txtpackagename.Text = readObject.PackageName;
                    this.txtcryptobase.Text = readObject.BaseProfile;
                    // The status line is built in code rather than from a resource, so it stays in
                    // English. For example, PackageName "Pkg1" shows as "    'Pkg1' was
                    // successfully generated.".
                    this.txtprofilename.Text = "    '" + this.strPackageName + "' was successfully generated.";
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace. The page stays usable, with
                // partial or resource-only text.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the event for the configuration path link
        /// </summary>
        private void configurationpath_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // BaseProfile is read from the file again instead of from txtcryptobase, so the
                // path follows the saved JSON even if it changed after load.
                if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref this.json))
                {
                    var readObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ProvisioningData>(this.json, new Newtonsoft.Json.JsonSerializerSettings {
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None });

                    var baseProfilePath = readObject.BaseProfile;
                    // With Global.pathToFile "C:\App", ConfigFolderName "Configs" and BaseProfile
                    // "Base1", this gives "C:\App\Configs\Base1". If the app setting is absent,
                    // Get returns null and Path.Combine throws ArgumentNullException, which the
                    // catch logs.
                    var profilePath = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), baseProfilePath);
                    Log.Info("Opening Crypto base path - "+ profilePath);
                    // The same three parts are combined again, so this check matches profilePath.
                    // If the crypto file is missing, the click only leaves the log line above.
                    if (File.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), baseProfilePath)))
                    {
                        if (profilePath != string.Empty)
                        {
                            // explorer.exe /select opens a window on the crypto store with the
                            // crypto file selected. Process.Start does not wait for it.
                            Process.Start("explorer.exe", "/select,\"" + profilePath + "\"");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the event for the erc link: 
        /// </summary>
        private void ercpath_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The target is the package folder itself, strPackagePath\strPackageName. If
                // strPackageName is still empty, it is just strPackagePath.
                var packagePath = (Path.Combine(this.strPackagePath, this.strPackageName));                
                Log.Info("Opening ERC file - " + packagePath);
                if (packagePath != string.Empty)
                {
                    // Directory.Exists returns false for a file path, so only a folder of that
                    // name is opened.
                    if (Directory.Exists(packagePath))
                    {
                        Process.Start("explorer.exe", packagePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the event for the Read me link
        /// </summary>
        private void txtreadme_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Readme.txt sits directly inside the package folder, for example
                // "C:\Out\Pkg1\Readme.txt".
                var readmePath = (Path.Combine(this.strPackagePath, this.strPackageName,"Readme.txt"));
                Log.Info("Opening Readme file. Path - " + readmePath);
                if (readmePath != string.Empty)
                {
                    // File.Exists is used because the target is a file. Explorer then opens it
                    // with the application associated with .txt.
                    if (File.Exists(readmePath))
                    {
                        Process.Start("explorer.exe", readmePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the event for the certificate link
        /// </summary>
        private void certificate_link_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The fixed subfolders under the package folder lead to a single certificate file,
                // which Explorer opens with the handler for .CRT files. The same subfolder is
                // opened as a folder by txtconsolenode_URL_Click.
                var consoleRootCertificatePath = Path.Combine(this.strPackagePath, this.strPackageName,
                "AIM-T", "ConsoleCertificates", "ConsoleRootCertificate.CRT");
                Log.Info("Opening Console Root Certificate. Path - " + consoleRootCertificatePath);
                if(consoleRootCertificatePath != string.Empty)
                {
                    if (File.Exists(consoleRootCertificatePath)) 
                    {
                        Process.Start("explorer.exe", consoleRootCertificatePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// Handles the event for the managed node cert link
        /// </summary>
        private void txtmanagednode_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This points to the node certificates subfolder of the same fixed subfolder that
                // the console and cloud links use. A missing folder means nothing opens, and the
                // path is only logged.
                var nodecertificatepath = Path.Combine(this.strPackagePath, this.strPackageName,
                "AIM-T", "NodeCertificates");
                Log.Info("Opening Node certificate folder. Path - " + nodecertificatepath);
                if(nodecertificatepath != string.Empty)              
                {
                    if (Directory.Exists(nodecertificatepath)) 
                    {
                        Process.Start("explorer.exe", nodecertificatepath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// Handles the event for the cloud certificate link
        /// </summary>
        private void txtCloudCertificates_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This opens the ACMS subfolder, which is reachable only while cloud management is
                // enabled, because the row is collapsed otherwise.
                var nodecertificatepath = Path.Combine(this.strPackagePath, this.strPackageName,
                "AIM-T", "ACMS");
                Log.Info("Opening Node certificate folder. Path - " + nodecertificatepath);
                if (nodecertificatepath != string.Empty)
                {
                    if (Directory.Exists(nodecertificatepath))
                    {
                        Process.Start("explorer.exe", nodecertificatepath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// Handles the event for the console certificates link
        /// </summary>
        private void txtconsolenode_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is the folder holding ConsoleRootCertificate.CRT, which
                // certificate_link_Click opens as a file.
                var consolecertificatepath = Path.Combine(this.strPackagePath, this.strPackageName,
                    "AIM-T", "ConsoleCertificates");
                Log.Info("Opening Console certificates folder. Path - "+ consolecertificatepath);
                if(consolecertificatepath != string.Empty)
                {
                    if (Directory.Exists(consolecertificatepath))
                    {
                        Process.Start("explorer.exe", consolecertificatepath);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }
    }
    #region Profile Details

    /// <summary>
    /// Represents Wifi profile in settings
    /// </summary>
    public class WifiDetails
    {
        public string Index { get; set; }

        public string WiFisl { get; set; }

        public string SSID { get; set; }

        public string Band { get; set; }

        public string Channel { get; set; }

        public string Pairwise { get; set; }

        public string Groupwise { get; set; }

        public string Groupmgmt { get; set; }

        public bool Pmf { get; set; }

        public int PTKReKey { get; set; }

        /// <summary>
        /// The property is declared as the base WiFiProfile. When the JSON is read with
        /// TypeNameHandling.None, only Type, Typename and privacy are filled, even for personal or
        /// enterprise entries.
        /// </summary>
        public WiFiProfile profile { get; set; }

        public TLSAutoGen autoGen { get; set; }

        /// <summary>
        /// Both nested objects are created here, so a new entry never has null profile or autoGen.
        /// Newtonsoft's default handling fills these existing instances rather than replacing them.
        /// </summary>
        public WifiDetails()
        {
            this.profile = new WiFiProfile();
            this.autoGen = new TLSAutoGen();
        }
    }

    /// <summary>
    /// TLS Auto gen capability details
    /// </summary>
    public class TLSAutoGen
    {
        /// <summary>
        /// Public fields rather than properties, and Newtonsoft serializes them as well. Strings
        /// start empty rather than null, and the numbers start at zero.
        /// </summary>
        public bool EnableAutoGenCerts;

        public string ADCSName = string.Empty;

        public string ADCSTemplateName = string.Empty;

        public string RootCACertName = string.Empty;

        public int RenewPeriod;
    }

    /// <summary>
    /// Represents generic AMT Wifi profile
    /// </summary>
    public class WiFiProfile
    {
        public int Type { get; set; }

        public string Typename { get; set; }

        public string privacy { get; set; }
    }

    /// <summary>
    /// Represents Personal Wifi profile
    /// </summary>
    public class PersonalWifi : WiFiProfile
    {
        public string Password { get; set; }
    }

    /// <summary>
    /// Represents Enterprise Wifi profile
    /// </summary>
    public class EnterpriseWifi : WiFiProfile
    {
        public byte EAPMethod { get; set; }

        public string RootCACertificatePath { get; set; }

        public string EAPmethod { get; set; }

        public string CACertificatePath { get; set; }        

        public string Identity { get; set; }
    }

    /// <summary>
    /// Represents Enterprise TLS Wifi profile
    /// </summary>
    public class EnterpriseTLSWifi : EnterpriseWifi
    {
        public string ClientCertificate { get; set; }

        public string ClientPrivateKey { get; set; }
    }

    /// <summary>
    /// Represents Enterprise TTLS Wifi profile
    /// </summary>
    public class EnterpriseTTLSWifi : EnterpriseWifi
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string AnonymousIdentity { get; set; }

        public string Phase2Authentication { get; set; }

        public string ClientCertificate { get; set; }

        public string ClientPrivateKey { get; set; }
    }

    /// <summary>
    /// Represents Enterprise PEAP Wifi profile
    /// </summary>
    public class EnterprisePEAPWifi : EnterpriseWifi
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string AnonymousIdentity { get; set; }

        public string Phase2Authentication { get; set; }
    }

    /// <summary>
    /// Implicit values, so Administrator is 0, Standard 1 and ReadOnly 2. Reordering them
    /// changes any stored numbers.
    /// </summary>
    public enum roleTypes
    {
        Administrator, Standard, ReadOnly
    }

    /// <summary>
    /// DASH authentication details
    /// </summary>
    public class DASHAuthentication
    {

        public string Username { get; set; }

        public string Role { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Defaults to None (-1), so an entry with no type set stays distinguishable from Digest,
        /// which is 0.
        /// </summary>
        public AuthenticationTypes AuthenticationType { get; set; } = AuthenticationTypes.None;

        /// <summary>
        /// Explicit numbers matter because Newtonsoft writes enums as integers by default.
        /// Renumbering would make saved JSON map to different types.
        /// </summary>
        public enum AuthenticationTypes
        {
            None = -1,

            Digest = 0,

            ADDomain = 1,

            DASHCertificate = 2
        }

        #region Digest 

        /// <summary>
        /// Not created by any constructor, so it is null unless set or present in the JSON. The
        /// same holds for adDetails and dashCSR.
        /// </summary>
        public DigestUser digestUser { get; set; }

        public class DigestUser
        {
            public string DASHUsername { get; set; }

            public string Password { get; set; }

            public int EnableUser { get; set; }

            public int RoleID { get; set; }
        }

        #endregion

        #region AD

        public ADDetails adDetails { get; set; }

        public class ADDetails
        {
            public string ServicePwd { get; set; }

            public string UserPN { get; set; }

            public string Domainname { get; set; }

            public string SID { get; set; }
        }

        #endregion

        #region DASH CSR

        public DASH_CSR dashCSR { get; set; }

        public class DASH_CSR
        {
           /// <summary>
           /// A public field created inline, so TMPL_Names is never null on a new DASH_CSR even
           /// when dashCSR itself is.
           /// </summary>
           public ConsoleTemplateNames TMPL_Names = new();
            public class ConsoleTemplateNames
            {
                /// <summary>
                /// gets the name of the DASH administrator role template name
                /// </summary>
                public string TemplateName_AdminRole { get; set; }

                /// <summary>
                /// gets the name of the DASH standard role template name
                /// </summary>
                public string TemplateName_StdRole { get; set; }

                /// <summary>
                /// gets the name of the DASH readonly user role template name
                /// </summary>
                public string TemplateName_ReadOnlyRole { get; set; }
            }

            /// <summary>
            /// Represents ADCS Server value
            /// </summary>
            public string ADCS_ServerName { get; set; }

            /// <summary>
            /// Represents Template Name
            /// </summary>
            public string TemplateName { get; set; }

            /// <summary>
            /// Represents CA Certificate Name
            /// </summary>
            public string CACertificatename { get; set; }

            /// <summary>
            /// Represents Renew Days
            /// </summary>
            public int RenewDays { get; set; }
        }

        #endregion
    }

    /// <summary>
    /// Represents roles in settigns
    /// </summary>
    public class Roles
    {
        public string Rolename { get; set; }

        public bool Isadmin { get; set; }

        public string SID { get; set; }
    }    

    /// <summary>
    /// Represents network configuration details
    /// </summary>
    public class NetworkConfig
    {
        public bool DHCP { get; set; }

        public string Ipaddress { get; set; }

        public string Subnetprefixlength { get; set; }

        public string GatewayIP { get; set; }

        public string PreferredDNS { get; set; }

        public string AlternateDNS { get; set; }

        public string DHCPFingerPrint { get; set; }
    }

    /// <summary>
    /// Represents FQDN details
    /// </summary>
    public class FQDN
    {
        public string AdminName { get; set; }

        public string AdminContact { get; set; }

        public string datetime { get; set; }
    }

    /// <summary>
    /// Because the class carries DataContract, both DataContractSerializer and Newtonsoft include
    /// only members marked DataMember.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class ProvisioningData
    {
        /// <summary>
        /// Every nested object and list is created up front, so a new instance or a partly filled
        /// JSON never leaves these members null. Newtonsoft adds to these lists instead of
        /// replacing them.
        /// </summary>
        public ProvisioningData() 
        { 
            this.ITAdminContact = new FQDN();
            this.dashAuthentications = new List<DASHAuthentication>();
            this.dashProfiles = new List<DashProfile>();
            this.roles = new List<Roles>();
            this.networkdetails = new NetworkConfig();
            this.wifiDetails = new List<WifiDetails>();
            this.ports = new Ports();
            this.cloudDetails = new CloudDetails();
            this.managementConsole = new ManagementConsole();
            this.alertDestination = new List<Alertdestination>(); 
            // Default fingerprint string for a new profile. A value in the JSON overwrites it, and
            // the default remains when the JSON omits the field.
            this.networkdetails.DHCPFingerPrint = Global.DEFAULT_DHCP_FINGERPRINT;
        }

        [System.Runtime.Serialization.DataMember()]       
        public string PackagePath { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public string Companyname { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public string SecurePath { get; set; }

        [System.Runtime.Serialization.DataMember()]       
        public string AEPPCredentialsPath { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public string PackageName { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public string BaseProfile { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public int PackageType { get; set; }

        [System.Runtime.Serialization.DataMember()]       
        public bool Status { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public FQDN ITAdminContact { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public List<DASHAuthentication> dashAuthentications { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public List<DashProfile> dashProfiles { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public List<Roles> roles { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public NetworkConfig networkdetails { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public List<WifiDetails> wifiDetails { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public bool EnableWifisync { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public Ports ports { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public int KVMConsent { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public bool EnableWebUI { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public CloudDetails cloudDetails { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public ManagementConsole managementConsole { get; set; }

        [System.Runtime.Serialization.DataMember()]        
        public List<Alertdestination> alertDestination { get; set; }

        /// <summary>
        /// Has no DataMember, so the DataContract opt-in leaves it out of the saved JSON. It is
        /// always false after deserialization.
        /// </summary>
        public bool m_bSkipWiFi;
    }

    /// <summary>
    /// Details of an alert destination
    /// </summary>
    public class Alertdestination
    {
        public string Name { get; set; }

        public string DestinationURL { get; set; }

        public bool IsEnabled { get; set; }

    }

    /// <summary>
    /// Pairs a profile string with a selection flag. It is kept in ProvisioningData.dashProfiles.
    /// </summary>
    public class DashProfile
    {
        public string profiles { get; set; }

        public bool isSelected { get; set; }
    }

    public class CloudDetails
    {
        public bool IscloudManagebilityenabled { get; set; }
    }

    /// <summary>
    /// Represents Domain details in Settings
    /// </summary>
    public class DomainDetails
    {
        public string Domainname { get; set; }
    }

    /// <summary>
    /// Details of the Redirection ports
    /// </summary>
    public class Ports
    {
        /// <summary>
        /// Ports default to 0 and flags to false. No range checks are made in this class.
        /// </summary>
        public int httpPortNumber { get; set; }

        public int httpsPortNumber { get; set; }

        public bool enableHTTP { get; set; }

        public bool limitToDiscovery { get; set; }

        public string DeviceCertificate { get; set; }

        public bool enableMutualAuth { get; set; }

        public string MutualAuthCertificate { get; set; }

        public string MutualAuthClientCert { get; set; }

        public string MutualAuthClientPKey { get; set; }

        public string DeviceKey { get; set; }

        public string KVMSSHPrivateKey { get; set; }

        public string KVMSSHPublicKey { get; set; }

        public string ConsoleERC { get; set; }
    }

    /// <summary>
    /// Port number is kept as a string, so any conversion or range check is up to the reader.
    /// CERT_File_Path is a path string, not certificate content.
    /// </summary>
    public class ManagementConsole
    {
        public string Hostname { get; set; }

        public string PortNumber { get; set; }

        public string CERT_File_Path { get; set; }

    }

    #endregion
}
