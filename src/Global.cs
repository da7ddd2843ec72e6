/*
 * Holds the state that the console's pages share across the process: selection and change flags,
 * the profile, user, role and alert collections, the provisioning data, file paths built from the
 * FolderName app setting, input length limits, and nested classes of constants for Wi-Fi buffer
 * sizes, certificate file names and XML tag names. Everything is static, so a value one page sets
 * is what every other page reads next, and it lasts until the process ends. Static initialisers
 * run in text order on first use of Global, so the path fields read the configuration file at that
 * moment.
 */
namespace RenteVik
{
    using System;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Global file.
    /// </summary>
    internal class Global
    {
        /// <summary>
        /// Saves Package path.
        /// </summary>
        public static string packagePath;

        // Read ad write from or to the next class
        internal static double previousWindowHeight;

        // This is only for notification closed panel - To avoid closed panel from the panel
        internal static double requireddiffrenceHeight;

        /// <summary>
        /// Number of Users. Only 5 users will be configured.
        /// </summary>
        public const int USERS_COUNT = 5;
        /// <summary>
        /// A const, so its value is compiled into each place that uses it. Unlike the static int
        /// limits below, it cannot be changed at run time.
        /// </summary>
        public const int CLOUD_DOMAIN_LIST_MAX_SIZE = 1280;
        /// <summary>
        /// A const string copied into every use site at compile time. A change takes effect only
        /// after a rebuild.
        /// </summary>
        public const string DEFAULT_DHCP_FINGERPRINT = "AIM-T";
        /// <summary>
        /// Has no initialiser, so it is null until a page sets it, and readers must allow for that.
        /// </summary>
        public static String Eventname { get; set; }

        /// <summary>
        /// Starts at 0, which looks the same as a real selection of the first item.
        /// </summary>
        public static int Selectedindex { get; set; }

        /// <summary>
        /// Null until set; there is no default mode.
        /// </summary>
        public static string Selectionmode { get; set; }

        /// <summary>
        /// Null until a tab change records it.
        /// </summary>
        public static string PreviousSelectedtab { get; set; }

        /// <summary>
        /// False at start-up, before any list view selection has been made.
        /// </summary>
        public static bool IsListviewselection { get; set; }

        /// <summary>
        /// Starts false. Nothing in this class resets it, so the page that raises it must clear it
        /// again.
        /// </summary>
        public static bool Iscreatingnewbaseconfig { get; set; }

        /// <summary>
        /// One of a set of change flags that all start false and are raised by whichever page edits
        /// data.
        /// </summary>
        public static bool Isconfigurationchanged { get; set; }

        /// <summary>
        /// Change flag for the general page, false at start.
        /// </summary>
        public static bool Isgeneralchanged { get; set; }

        /// <summary>
        /// Change flag for the security page, false at start.
        /// </summary>
        public static bool Issecuritychanged { get; set; }

        /// <summary>
        /// Change flag for the Wi-Fi page, false at start.
        /// </summary>
        public static bool Iswifichanged { get; set; }

        /// <summary>
        /// Change flag for profile alerts, false at start.
        /// </summary>
        public static bool IsProfilealertschanged { get; set; }

        /// <summary>
        /// False until the profile combo box reports that it has loaded.
        /// </summary>
        public static bool cmb_selectprofileLoaded { get; set; }

        /// <summary>
        /// Unlike the change flags, this one and the four below start true, so the first list view
        /// selection counts as a first load. The page has to set it to false itself.
        /// </summary>
        public static bool settingsloadonfirsttimeOnlistviewselection { get; set; } = true;

        /// <summary>
        /// Set once a user has been added on the Users and Roles page; with no digest user the
        /// users item is then enabled with a red alert.
        /// </summary>
        public static bool USER_ADDED { get; set; }

        /// <summary>
        /// Starts true, as the settings flag does.
        /// </summary>
        public static bool generalloadonfirsttimeOnlistviewselection { get; set; } = true;

        /// <summary>
        /// Starts true, as the settings flag does.
        /// </summary>
        public static bool wifiloadonfirsttimeOnlistviewselection { get; set; } = true;

        /// <summary>
        /// Starts true, as the settings flag does.
        /// </summary>
        public static bool securityloadonfirsttimeOnlistviewselection { get; set; } = true;

        /// <summary>
        /// Starts true, as the settings flag does.
        /// </summary>
        public static bool profilealertsloadonfirsttimeOnlistviewselection { get; set; } = true;

        /// <summary>
        /// Profile collection.
        /// </summary>
        public static ObservableCollection<DashProfiles> AvailableprofilesList = new ObservableCollection<DashProfiles>();

        /// <summary>
        /// ProfileDomain collection.
        /// </summary>
        public static ObservableCollection<Domaindetail> Domain_lists = new ObservableCollection<Domaindetail>();
        /// <summary>
        /// A public field that can be reassigned. Bindings made to the old instance keep showing
        /// the old instance, so clear and refill it rather than replace it. WPF expects its change
        /// events on the UI thread.
        /// </summary>
        public static ObservableCollection<DashProfiles> RemovedprofilesList = new ObservableCollection<DashProfiles>();

        /// <summary>
        /// Shared in the same way as the removed list above.
        /// </summary>
        public static ObservableCollection<DashProfiles> FinalprofilesList = new ObservableCollection<DashProfiles>();

        /// <summary>
        /// Alert Class.
        /// </summary>
        public static ObservableCollection<Alert> Alert = new ObservableCollection<Alert>();

        /// <summary>
        /// User Class.
        /// </summary>
        public static ObservableCollection<User> User = new ObservableCollection<User>();

        /// <summary>
        /// Role Class.
        /// </summary>
        public static ObservableCollection<Role> Role = new ObservableCollection<Role>();

        /// <summary>
        /// ProvisioningData Class.
        /// </summary>
        public static ProvisioningData provisioningData = new ProvisioningData();

        /// <summary>
        /// fixedFilepath reads APPNAME, which works only because APPNAME is initialised earlier in
        /// this same declaration. Each *Filepath is FolderName plus a bare name with no extension,
        /// so a FolderName of Data gives Data\Userprofiles. If FolderName is missing from
        /// appSettings, Get returns null and Path.Combine throws, so the first use of Global fails
        /// with a TypeInitializationException. helpguidepath is relative and resolves against the
        /// current directory.
        /// </summary>
        public static string APPNAME = "LANLETRA Provisioning Console", helpguidepath = "Documents\\Manage_Clients_from_APC.html", pathToFile = string.Empty, fixedFilepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), APPNAME), profilePath = "Packages", userprofileFilename = "Userprofiles", rootobjectFilename = "Rootobject", alertFilename = "Alertprofiles", wifidetailsFilename = "wifidetails", datafileFilename = "Datafile", roleprofileFilename = "Roleprofiles",
 domainprofileFilename = "Domainprofiles", availableprofileFilename = "Availableprofiles", removedprofileFilename = "Removedprofiles",
 FinalClassFileName = "Finalclass", userprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), userprofileFilename), roleprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), roleprofileFilename), domainprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), domainprofileFilename), alertprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), alertFilename), rootobjectFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), rootobjectFilename), wifidetailsFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), wifidetailsFilename), availableprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), availableprofileFilename), removedprofilesFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), removedprofileFilename), dataFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), datafileFilename), finalclassFilepath = Path.Combine(ConfigurationManager.AppSettings.Get("FolderName"), FinalClassFileName), CMB_ADDNEWPROFILE = "Add new Crypto to store", CMB_SELECTPROFILE = "Select a Crypto from store", LastCACertificatePath = string.Empty,
                LastWLANClientCertificatePath = string.Empty, LastWLANPrivatekeyPath = string.Empty;

        /// <summary>
        /// UserName minimuim length.
        /// </summary>
        public static int USERNAMEMIN_LENGTH = 3;

        /// <summary>
        /// USERNAMEPASSWORD maximum length.
        /// </summary>
        public static int USERNAMEPASSWORDMAX_LENGTH = 32;

        /// <summary>
        /// USERNAMEPASSWORD mix length.
        /// </summary>
        public static int WLANPASSWORDMAX_LENGTH = 32;

        /// <summary>
        /// SEC_PSK_PASSWORD mix length.
        /// </summary>
        public static int WLANSecPSKPASSWORDMAX_LENGTH = 63;

        /// <summary>
        /// USERNAMEPASSWORD Min length.
        /// </summary>
        public static int PASSWORDMIN_LENGTH = 8;

        /// <summary>
        /// USERNAMEPASSWORD Recommended length.
        /// </summary>
        public static int PASSWORD_RECOMMENDED_LENGTH = 12;

        /// <summary>
        /// Like the other length limits here, this is a static field and not a const, so it is read
        /// at run time and any code can reassign it.
        /// </summary>
        public static int SID_RECOMMENDED_LENGTH = 8;

        /// <summary>
        /// OrganizationalUnitMAX_LENGTH Length.
        /// </summary>
        public static int OrganizationalUnitMAX_LENGTH = 63;

        /// <summary>
        /// EmailAddressMax Length.
        /// </summary>
        public static int EmailAddressMax_LENGTH = 40;

        /// <summary>
        /// LocalityNameMax_LENGTH Length.
        /// </summary>
        public static int LocalityNameMaxMAX_LENGTH = 63;

        /// <summary>
        /// StateOrProvinceName Max Length.
        /// </summary>
        public static int StateOrProvinceNameMAX_LENGTH = 63;

        /// <summary>
        /// CountryNameMAX Length.
        /// </summary>
        public static int CountryNameMAX_LENGTH = 2;

        /// <summary>
        /// CountryName Min Length.
        /// </summary>
        public static int CountryNameMIN_LENGTH = 2;

        /// <summary>
        /// CommonNameMAX Length.
        /// </summary>
        public static int CommonNameMAX_LENGTH = 63;

        /// <summary>
        /// EmailAddressMin Length.
        /// </summary>
        public static int EmailAddressMin_LENGTH = 6;

        /// <summary>
        /// Looks up the RenteVik.Resource resources in this assembly, using the current UI culture
        /// and falling back to the neutral set. A missing resource file shows up only at lookup, as
        /// a MissingManifestResourceException.
        /// </summary>
        public static ResourceManager rmLookup = new ResourceManager("RenteVik.Resource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Saves Package name.
        /// </summary>
        public static string strPackagename = string.Empty;

        /// <summary>
        /// Saves Organisation Name.
        /// </summary>
        public static string strOrganizationname = string.Empty;

        /// <summary>
        /// Saves City name.
        /// </summary>
        public static string strCityname = string.Empty;

        /// <summary>
        /// Saves State name.
        /// </summary>
        public static string strStatename = string.Empty;

        /// <summary>
        /// Saves Country name.
        /// </summary>
        public static string strCountryname = string.Empty;

        /// <summary>
        /// Class on WIFI constants.
        /// </summary>
        public class WifiConstants
        {
            /// <summary>
            /// Unnmion Config.
            /// </summary>
            public const int CONFIG_UNION_SIZE = 12394;

            /// <summary>
            /// Wifi Client.
            /// </summary>
            public const int WIFI_CA_CERT_SIZE = 4096;

            /// <summary>
            /// Wifi client Certificate.
            /// </summary>
            public const int WIFI_CLIENT_CERT_SIZE = 4096;

            /// <summary>
            /// Wifi Client Key.
            /// </summary>
            public const int WIFI_CLIENT_KEY_SIZE = 4096;

            /// <summary>
            /// SSID Length.
            /// </summary>
            public const int WIFI_SSID_LENGTH = 33;

            /// <summary>
            /// PSK Length.
            /// </summary>
            public const int WIFI_PSK_PASSWORD_LENGTH = 64;

            /// <summary>
            /// WIFI_USERNAME Length.
            /// </summary>
            public const int WIFI_USERNAME_LENGTH = 32;

            /// <summary>
            /// WIFI_PASSWORD Length.
            /// </summary>
            public const int WIFI_PASSWORD_LENGTH = 32;

            /// <summary>
            /// Identity Length.
            /// </summary>
            public const int WIFI_OUTERIDENTITY_LENGTH = 32;

            /// <summary>
            /// Reserved Length.
            /// </summary>
            public const int WIFI_RESERVED_LENGTH = 63;
        }

        /// <summary>
        /// Class on crypto constants.
        /// </summary>
        public class AEPPCertificates
        {
            /// <summary>
            /// Keysize.
            /// </summary>
            public const int KEYSIZE = 4096;

            /// <summary>
            /// Keysize_2k.
            /// </summary>
            public const int KEYSIZE_2K = 2048;

            /// <summary>
            /// SIGNATURE Cert.
            /// </summary>
            public const string AEPPSIGNATURECRTNAME = "AEPPSignatureCertificate.crt";

            /// <summary>
            /// SIGNATURE KEY.
            /// </summary>
            public const string AEPPSIGNATUREKEYNAME = "AEPPSignatureKey.pem";

            /// <summary>
            /// Encrypt Public Key.
            /// </summary>
            public const string AEPPENCRYPTPUBLICKEYNAME = "AEPPEncryptKey.pem";

            /// <summary>
            /// Encrypt Private Key.
            /// </summary>
            public const string AEPPENCRYPTPRIVATEKEYNAME = "AEPPDecryptKey.pem";

            /// <summary>
            /// Root Cert.
            /// </summary>
            public const string AEPPERC = "AEPPRootCertificate.crt";
        }

        /// <summary>
        /// Constants.
        /// </summary>
        public class AEPPConstants
        {
            /// <summary>
            /// An unsigned 32-bit value, so compare it against uint fields. A signed int can hold
            /// the same bits but will not compare equal once it is converted.
            /// </summary>
            public const uint RMB_CODE = 0x424D5224;

            /// <summary>
            /// Holds exactly the same value as RMB_CODE, so a match on one is also a match on the
            /// other.
            /// </summary>
            public const uint B_C_CODE = 0x424D5224;
        }

        /// <summary>
        /// XMLTagConstants.
        /// </summary>
        public class XMLTagConstants
        {
            /// <summary>
            ///  <DASHPROVISIONSETTINGS> Root Tag.
            /// </summary>
            public const string DASHProvisionSettings = "DASHPROVISIONSETTINGS";

            /// <summary>
            /// <MANAGEMENTTARGET> tag.
            /// </summary>
            public const string ManagementTarget = "MANAGEMENTTARGET";

            /// <summary>
            /// <GLOBAL> tag.
            /// </summary>
            public const string Global = "GLOBAL";

            /// <summary>
            /// <ENABLEDASHTARGET> tag.
            /// </summary>
            public const string EnableDASHTarget = "ENABLEDASHTARGET";

            /// <summary>
            /// <ENABLESUPPORT> tag.
            /// </summary>
            public const string EnableSupport = "ENABLESUPPORT";

            /// <summary>
            /// <TCPIPPORT> tag.
            /// </summary>
            public const string TCPIPPort = "TCPIPPORT";

            /// <summary>
            /// <HTTPSTARGETTOCONSOLE> tag.
            /// </summary>
            public const string HTTPSTargetToConsole = "HTTPSTARGETTOCONSOLE";

            /// <summary>
            /// <HTTPS> value.
            /// </summary>
            public const string ProtocolType_HTTPS = "HTTPS";

            /// <summary>
            /// <HTTP> value.
            /// </summary>
            public const string ProtocolType_HTTP = "HTTP";

            /// <summary>
            /// <HTTPSCONSOLETOTARGET> tag.
            /// </summary>
            public const string HTTPSConsoleToTarget = "HTTPSCONSOLETOTARGET";

            /// <summary>
            /// <CERTIFICATEPATH> tag.
            /// </summary>
            public const string CertificatePath = "CERTIFICATEPATH";

            /// <summary>
            /// <USERS> tag.
            /// </summary>
            public const string DASHUsers = "USERS";

            /// <summary>
            /// <USER> tag.
            /// </summary>
            public const string DASHUser = "USER";

            /// <summary>
            /// <USERID> value.
            /// </summary>
            public const string DASHUserID = "USERID";

            /// <summary>
            /// <PASSWORD> tag.
            /// </summary>
            public const string DASHPassword = "PASSWORD";

            /// <summary>
            /// <ORGANIZATION> tag.
            /// </summary>
            public const string DASHOrganization = "ORGANIZATION";

            /// <summary>
            /// <ENABLE> tag.
            /// </summary>
            public const string DASHUserEnable = "ENABLE";

            /// <summary>
            /// <ROLES> tag.
            /// </summary>
            public const string DASHRoles = "ROLES";

            /// <summary>
            /// <ROLE> tag.
            /// </summary>
            public const string DASHRole = "ROLE";

            /// <summary>
            /// <ACTIVEDIRECTORY> tag.
            /// </summary>
            public const string DASHAD = "ACTIVEDIRECTORY";

            /// <summary>
            /// <ACTIVEDIRECTORY_SPNACCOUNT> tag.
            /// </summary>
            public const string DASHAD_SPNAccount = "ACTIVEDIRECTORY_SPNACCOUNT";

            /// <summary>
            /// <SPNACCOUNT_PASSWORD> tag.
            /// </summary>
            public const string DASHAD_SPNPassword = "SPNACCOUNT_PASSWORD";

            /// <summary>
            /// <ACTIVEDIRECTORY_GROUPS> tag.
            /// </summary>
            public const string DASHAD_ADGroups = "ACTIVEDIRECTORY_GROUPS";

            /// <summary>
            /// <ACTIVEDIRECTORY_GROUP> tag.
            /// </summary>
            public const string DASHAD_ADGroup = "ACTIVEDIRECTORY_GROUP";

            /// <summary>
            /// <GROUPNAME> tag.
            /// </summary>
            public const string DASHAD_ADGroupName = "GROUPNAME";

            /// <summary>
            /// <OBJECTSID> tag.
            /// </summary>
            public const string DASHAD_ADObjectSID = "OBJECTSID";

            /// <summary>
            /// An element name, like the other tag constants in this class.
            /// </summary>
            public const string Broadcom_HTTPRealm = "HTTPREALM";

            /// <summary>
            /// Contains spaces, so it cannot be used as an XML element name. It is text to be
            /// written as a value.
            /// </summary>
            public const string Broadcom_ManagementService = "Broadcom Management Service";

            /// <summary>
            /// An element name written in the same upper case as the other tags.
            /// </summary>
            public const string Broadcom_LimitDiscovery = "LIMITTODISCOVERY";

            /// <summary>
            /// A file name with its extension, not an element name.
            /// </summary>
            public const string Broadcom_CertFileName = "DASHCA.cer";
        }
    }
}
