using RenteVik.Interface;
using RenteVik.Repository;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for Result.xaml
    /// </summary>
    public partial class Result : UserControl
    {
        public string strPackagePath = string.Empty;
        public string strPackageName = string.Empty;
        private object comanyName;
        IUtilityRepository utilityRepository;
        private string json = string.Empty;


        public Result()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            Resourcesettings();
            Log.Debug("Result page initialized");
        }

        private void Resourcesettings()
        {
            txtprovisioningpackage.Text = Global.rmLookup.GetString("txtprovisioningpackage");
            txtsummary.Text = Global.rmLookup.GetString("result_txtsummary");
            txtconfiguration_header.Text = Global.rmLookup.GetString("txtconfiguration_header");
            txtpackage.Text = Global.rmLookup.GetString("result_txtpackage");
            result_cryptoname.Text = Global.rmLookup.GetString("result_cryptoname");
            result_packagename.Text = Global.rmLookup.GetString("result_packagename");
            result_tlscertificate.Text = Global.rmLookup.GetString("result_tlscertificate");
            result_managednodecertificate.Text = Global.rmLookup.GetString("result_managednodecertificate");
            txtmanagednodecertificate.Text = Global.rmLookup.GetString("txtmanagednodecertificate");
            txtconsolecertificate.Text = Global.rmLookup.GetString("txtconsolecertificate");
            result_txtconsolecertificate.Text = Global.rmLookup.GetString("result_txtconsolecertificate");
            txtfurtherinstruction.Text = Global.rmLookup.GetString("txtfurtherinstruction");
            result_txtreadme.Text = Global.rmLookup.GetString("result_txtreadme");
            result_cloudcertificate.Text = Global.rmLookup.GetString("lblcloudCertificates");
            result_txtCloudCertificates.Text = Global.rmLookup.GetString("result_txtcloudcertificates");
            txtnextsteps.Text = Global.rmLookup.GetString("txtnextsteps");
            nextsteps_1.Text = Global.rmLookup.GetString("nextsteps_1");
            nextsteps_2.Text = Global.rmLookup.GetString("nextsteps_2");
            certificate.Text = Global.rmLookup.GetString("certificate");
            nextsteps_3.Text = Global.rmLookup.GetString("nextsteps_3");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("User controls loaded for results tab.");
            try
            {
                if (Global.provisioningData.cloudDetails.IscloudManagebilityenabled)
                {
                    result_cloudcertificate.Visibility = Visibility.Visible;
                    txtCloudCertificates.Visibility = Visibility.Visible;
                }
                else
                {
                    result_cloudcertificate.Visibility = Visibility.Collapsed;
                    txtCloudCertificates.Visibility = Visibility.Collapsed;
                }
                if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {

                    ProvisioningData rootObject = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });
                    comanyName = rootObject.Companyname;
                    txtsettings.Text = rootObject.Companyname;
                    strPackageName = rootObject.PackageName;
                    txtpackagename.Text = rootObject.PackageName;
                    txtcryptobase.Text = rootObject.BaseProfile;
                    txtprofilename.Text = "    '" + strPackageName + "' was successfully generated.";
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        #region Summary path click events
        private void configurationpath_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                {
                    ProvisioningData rootObject = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });
                    var consoleconfigFilename = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), rootObject.BaseProfile);
                    Log.Info("Opening Crypto base path - " + consoleconfigFilename);
                    if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), rootObject.BaseProfile)) && consoleconfigFilename != string.Empty)
                    {
                        Process.Start("explorer.exe", consoleconfigFilename);
                    }

                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void ercpath_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string ercFilename = Path.Combine(strPackagePath, strPackageName);
                Log.Info("Opening ERC file - " + ercFilename);
                if (ercFilename != string.Empty && Directory.Exists(ercFilename))
                {
                    Process.Start("explorer.exe", ercFilename);
                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtreadme_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Readme = Path.Combine(strPackagePath, strPackageName, "Readme.txt");
                Log.Info("Opening Readme file. Path - " + Readme);
                if (Readme != string.Empty && File.Exists(Readme))
                {
                    Process.Start("explorer.exe", Readme);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void certificate_link_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string certificate_file = Path.Combine(
                    strPackagePath,
                    strPackageName,
                    "AIM-T",
                    "ConsoleCertificates",
                    "ConsoleRootCertificate.CRT");

                Log.Info("Opening Console Root Certificate. Path - " + certificate_file);

                if (certificate_file != string.Empty && File.Exists(certificate_file))
                {
                    Process.Start("explorer.exe", certificate_file);

                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }


        private void txtmanagednode_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Path.Combine(
                    strPackagePath,
                    strPackageName,
                    "AIM-T",
                    "NodeCertificates"
                    );



                Log.Info("Opening Node certificate folder. Path - " + path);
                if (path != string.Empty && Directory.Exists(path))
                {
                    Process.Start("explorer.exe", path);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }


        private void txtCloudCertificates_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Path.Combine(
                    strPackagePath,
                    strPackageName,
                    "AIM-T",
                    "ACMS"
                    ); 
                //This will give the cloud zip file path as created.



                Log.Info("Opening Node certificate folder. Path - " + path);
                if (path != string.Empty && Directory.Exists(path))
                {
                    Process.Start("explorer.exe", path);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }


        private void txtconsolenode_URL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Path.Combine(
                    strPackagePath,
                    strPackageName,
                    "AIM-T",
                    "ConsoleCertificates"
                    );

                Log.Info("Opening Console certificates folder. Path - " + path);
                if (path != string.Empty && Directory.Exists(path))
                {
                    Process.Start("explorer.exe", path);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }


        #endregion
    }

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

        public WiFiProfile profile { get; set; }

        public TLSAutoGen autoGen { get; set; }

        public WifiDetails()
        {
            profile = new WiFiProfile();
            autoGen = new TLSAutoGen();
        }
    }

    public class TLSAutoGen
    {
        public bool EnableAutoGenCerts;
        public int RenewPeriod;
        public string ADCSName = string.Empty;
        public string ADCSTemplateName = string.Empty;
        public string RootCACertName = string.Empty;
    }

    public class WiFiProfile
    {
        public int Type { get; set; }
        public string Typename { get; set; }
        public string privacy { get; set; }
    }

    public class PersonalWifi : WiFiProfile
    {
        public string Password { get; set; }
    }

    public class EnterpriseWifi : WiFiProfile
    {
        public byte EAPMethod { get; set; }
        public string RootCACertificatePath { get; set; }
        public string EAPmethod { get; set; }
        public string CACertificatePath { get; set; }
        public string Identity { get; set; }


    }

    public class EnterpriseTLSWifi : EnterpriseWifi
    {
        public string ClientCertificate { get; set; }

        public string ClientPrivateKey { get; set; }
    }

    public class EnterpriseTTLSWifi : EnterpriseWifi
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string AnonymousIdentity { get; set; }
        public string Phase2Authentication { get; set; }
        public string ClientCertificate { get; set; }

        public string ClientPrivateKey { get; set; }


    }

    public class EnterprisePEAPWifi : EnterpriseWifi
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string AnonymousIdentity { get; set; }
        public string Phase2Authentication { get; set; }

    }


    public class Users
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ServicePwd { get; set; }
        public string UserPN { get; set; }
        public string Role { get; set; }
        public string Domainname { get; set; }
        public bool EnableDomainuser { get; set; }
        public string SID { get; set; }
        public string Organization { get; set; }
        public bool Enable { get; set; }
        public string ADRenewPeriod { get; set; }
    }

    public class Roles
    {
        public string Rolename { get; set; }

        public bool Isadmin { get; set; }
        public string SID { get; set; }
    }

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

    public class FQDN
    {
        public string AdminName { get; set; }
        public string AdminContact { get; set; }
        public string datetime { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class ProvisioningData
    {
        [System.Runtime.Serialization.DataMember]
        public string PackagePath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Companyname { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string SecurePath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string AEPPCredentialsPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PackageName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string BaseProfile { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int PackageType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Status { get; set; }

        [System.Runtime.Serialization.DataMember]
        public FQDN ITAdminContact { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<Users> users { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<DashProfile> dashProfiles { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<Roles> roles { get; set; }

        [System.Runtime.Serialization.DataMember]
        public NetworkConfig networkdetails { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<WifiDetails> wifiDetails { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool EnableWifisync { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Ports ports { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int KVMConsent { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool EnableWebUI { get; set; }

        [System.Runtime.Serialization.DataMember]
        public CloudDetails cloudDetails { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ManagementConsole managementConsole { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<Alertdestination> alertDestination { get; set; }

        public bool m_bSkipWiFi;
        public ProvisioningData()
        {
            ITAdminContact = new FQDN();
            users = new List<Users>();
            dashProfiles = new List<DashProfile>();
            roles = new List<Roles>();
            networkdetails = new NetworkConfig();
            wifiDetails = new List<WifiDetails>();
            ports = new Ports();
            cloudDetails = new CloudDetails();
            managementConsole = new ManagementConsole();
            alertDestination = new List<Alertdestination>();
            networkdetails.DHCPFingerPrint = "AIM-T";
        }
    }
    public class Alertdestination
    {
        public string Name { get; set; }
        public string DestinationURL { get; set; }
        public bool IsEnabled { get; set; }
    }


    public class DashProfile
    {
        public string profiles { get; set; }
        public bool isSelected { get; set; }
    }

    public class DomainDetails
    {
        public string Domainname { get; set; }
    }

    public class Ports
    {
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

    public class ManagementConsole
    {
        public string Hostname { get; set; }
        public string PortNumber { get; set; }
        public string CERT_File_Path { get; set; }
    }

}
