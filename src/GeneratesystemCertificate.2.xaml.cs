using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using RenteVik.Interface;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for GeneratesystemCertificate.xaml
    /// </summary>
    public partial class GeneratesystemCertificate
    {
        #region Public variables

        public bool isGenerated;
        public bool isWindowloaded;
        public string strDeviceCert = string.Empty;
        public string strMutualAuthCert = string.Empty;
        public string strDeviceKey = string.Empty;
        public string strErc = string.Empty;
        public string commonCertchecked = string.Empty;
        public string selfsignedCertchecked = string.Empty;
        public string domainName = string.Empty;
        public string deviceName = string.Empty;

        #endregion

        #region Private members

        private string path = string.Empty;
        private string directoryName = string.Empty;
        private string lastPath = String.Empty;
        private string strOrganizationName = string.Empty;
        private string strLocation = string.Empty;
        private string strState = string.Empty;
        private string strCountryName = string.Empty;
        private string strEmailAddress = string.Empty;
        private string strCommonName = string.Empty;
        private string opensslinidstpath = string.Empty;
        private string SEPERATOR = "\"";
        private string strBaseCertificatePath = string.Empty;
        private string opensslpath = string.Empty;

        private IUtilityRepository utilityRepository;

        private const string CERT_SIZE_2K = "2048";
        private const string CERT_SIZE_4K = "4096";

        #endregion

        /// <summary>initialization area</summary>
        public GeneratesystemCertificate()
        {
            InitializeComponent();
            utilityRepository = new Repository.UtilityRepository();
            PreviewKeyDown += HandleEsc;
            Resourcesettings();
        }

        /// <summary>
        /// To close the window while clicking escape key
        /// </summary>
        /// <param name="sender">Object base value</param>
        /// <param name="e">Keypress event</param>

        void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }

        private void Resourcesettings()
        {
            this.Title = Global.rmLookup.GetString("Title_tlscertificate");
            this.lblgenerateselfsignedcertificate.Content = Global.rmLookup.GetString("lblgenerateselfsignedcertificate");
            this.lbldevicecertificate.Content = Global.rmLookup.GetString("lbldevicecertificate");
            this.txtdevicecertificate.ToolTip = Global.rmLookup.GetString("tt_txtdevicecertificate");
            this.lblcommondevicecertificate.Content = Global.rmLookup.GetString("lblcommondevicecertificate");
            this.lbldevicename.Content = Global.rmLookup.GetString("lbldevicename");
            this.txtdevicename.ToolTip = Global.rmLookup.GetString("tt_txtdevicename");
            this.lbldomainname.Content = Global.rmLookup.GetString("lbldomainname");
            this.txtdomainname.ToolTip = Global.rmLookup.GetString("tt_txtdomainname");
            this.lblipaddres.Content = Global.rmLookup.GetString("lblipaddres");
            this.txtipaddress.ToolTip = Global.rmLookup.GetString("tt_txtipaddress");
            txtgeneratesystemcert.Text = Global.rmLookup.GetString("txtgeneratesystemcert");
            txtBrowsemTLSCerts.Text = Global.rmLookup.GetString("btn_browse");

            this.btngeneratesystemcert.ToolTip = Global.rmLookup.GetString("tt_btngeneratesystemcert");
            this.txterc.ToolTip = Global.rmLookup.GetString("tt_btngeneratesystemcert");
            this.btnrootcertificate.Content = Global.rmLookup.GetString("btn_browse");
            this.btnrootcertificate.ToolTip = Global.rmLookup.GetString("tt_btnrootcertificate");
            this.btndevicecertificate.Content = Global.rmLookup.GetString("btn_browse");
            this.btndevicecertificate.ToolTip = Global.rmLookup.GetString("tt_btndevicecertificate");
            this.lbldevicekey.Content = Global.rmLookup.GetString("lbldevicekey");
            this.txtdevicekey.ToolTip = Global.rmLookup.GetString("tt_txtdevicekey");
            this.btndevicekey.Content = Global.rmLookup.GetString("btn_browse");
            this.btndevicekey.ToolTip = Global.rmLookup.GetString("tt_btndevicekey");
            this.btnadd.Content = Global.rmLookup.GetString("btnadd");
            this.btnadd.ToolTip = Global.rmLookup.GetString("tt_btnadd");

            lblconsolerootcertificate.Content = Global.rmLookup.GetString("lblconsolerootcertificate");

            lblgeneratemTLSCerts.Content = Global.rmLookup.GetString("lblmTLSGenerate");
            lblmTLSCert.Content = Global.rmLookup.GetString("lblmTLSCertPath");
        }

        /// Directory copy and pest usong fileinfo

        ///<param name="sourceDirName">Source directory</param>
        ///<param name="destDirName">Destination directory</param>
        ///<param name="copySubDirs">Copy the sub directory or not</param>

        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            try
            {
                // Get the subdirectories for the specified directory.
                DirectoryInfo dir = new DirectoryInfo(sourceDirName);
                if (!dir.Exists)
                {
                    throw new DirectoryNotFoundException(
                        "Source directory does not exist or could not be found: "
                        + sourceDirName);
                }

                DirectoryInfo[] dirs = dir.GetDirectories();

                // If the destination directory doesn't exist, create it.
                Directory.CreateDirectory(destDirName);

                // Get the files in the directory and copy them to the new location.
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo file in files)
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, true);
                }

                // If copying subdirectories, copy them and their contents to new location.
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subdir in dirs)
                    {
                        string temppath = Path.Combine(destDirName, subdir.Name);
                        DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        //Tab order
        private void SetTaborder()
        {
            txtdevicename.TabIndex = 1;
            txtdevicename.IsTabStop = true;
            txtdomainname.TabIndex = 2;
            txtdomainname.IsTabStop = true;
            txtipaddress.TabIndex = 3;
            txtipaddress.IsTabStop = true;
            btngeneratesystemcert.TabIndex = 4;
            btngeneratesystemcert.IsTabStop = true;
        }

        private async Task WaitonTask()
        {
            await Task.Delay(0);
        }

        /* Removes characters that would end the quoted subject argument of an OpenSSL command */
        private static string SanitizeSubjectValue(string value)
        {
            return value?.Replace("\"", string.Empty).Replace("\\", string.Empty);
        }

        private void GenerateERC(string certSize)
        {
            Log.Info("Generating ERC.");
            try
            {
                string openSslFolderPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "openssl");

                string strNewCertificatPath = Path.Combine(strBaseCertificatePath, "newcerts");
                String.Concat(SEPERATOR, strNewCertificatPath, SEPERATOR);
                Directory.CreateDirectory(strNewCertificatPath);

                string strPrivatePath = Path.Combine(strBaseCertificatePath, "private");                
                String.Concat(SEPERATOR, strPrivatePath, SEPERATOR);
                Directory.CreateDirectory(strPrivatePath);

                string strSerialPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "serial") + SEPERATOR;
                string strStatusFilepath = SEPERATOR + Path.Combine(strBaseCertificatePath, "index.txt") + SEPERATOR;
                string strCaKeyPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "private/cakey.pem") + SEPERATOR;
                string strCaCertificatePath = SEPERATOR + Path.Combine(strBaseCertificatePath, "cacert.pem") + SEPERATOR;

                string tempStrRootCACrt = Path.Combine(strBaseCertificatePath, "DASHCA.crt");
                string strRootCACrt = SEPERATOR + tempStrRootCACrt + SEPERATOR;

                opensslpath = Path.Combine(openSslFolderPath, "openssl.exe");

                List<Tuple<string, string>> newOpenSSLCommands = new List<Tuple<string, string>>();
                newOpenSSLCommands.Add(new Tuple<string, string>("cmd.exe", "/c echo 01 > " + strSerialPath));
                newOpenSSLCommands.Add(new Tuple<string, string>("cmd.exe", "/c copy /y nul " + strStatusFilepath));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "genrsa -out " + strCaKeyPath + " " + certSize));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "req -new -x509 -extensions v3_ca -key " + strCaKeyPath + " -out " + strCaCertificatePath + " -days 3650 -sha256 -config " + opensslinidstpath + " -subj \"/O=" + strOrganizationName + "/OU=IT Department/emailAddress=" + strEmailAddress + "/L=" + strLocation + "/ST=" + strState + "/C=" + strCountryName + "/CN=" + strCommonName + "\""));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "x509 -in " + strCaCertificatePath + " -out " + strRootCACrt));

                foreach (var openSSLCommand in newOpenSSLCommands)
                {
                    try
                    {
                        RenteVik.Utilities.Utils.RunCommands(strBaseCertificatePath, openSSLCommand.Item1, openSSLCommand.Item2);
                    }
                    catch (System.Exception ex)
                    {
                        Log.WriteExceptionLog("Exception :" + ex.Message);
                    }                    
                }

                if (File.Exists(tempStrRootCACrt))
                {
                    strErc = tempStrRootCACrt;
                    if (ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true)
                    {
                        strMutualAuthCert = strErc;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }            
        }

        // To Generate certificates
        private async void btngeneratesystemcert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Validateinputs())
                {
                    if (txtdevicename != null)
                    {
                        strCommonName = SanitizeSubjectValue(txtdomainname.Text);
                    }

                    strCommonName = strCommonName.Trim();

                    if (strCommonName.Length <= 0)
                    {
                        string tempOrgName = strOrganizationName.Trim().Replace(" ", string.Empty).ToLower();
                        strCommonName = "*."+tempOrgName+".com";
                    }

                    if(!(ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true))
                    {
                        Global.provisioningData.ports.MutualAuthClientCert = txtmTLSPath.Text;
                    }

                    gridinputs.Effect = new System.Windows.Media.Effects.BlurEffect();
                    gridinputs.IsEnabled = false;
                    busyicon.Visibility = Visibility.Visible;
                    btngeneratesystemcert.IsEnabled = false;

                    strBaseCertificatePath = Path.Combine(Global.pathToFile, System.Configuration.ConfigurationManager.AppSettings.Get("FolderName"), "SystemCertificates");

                    if (Directory.Exists(strBaseCertificatePath))
                    {
                        Directory.Delete(strBaseCertificatePath, true);
                    }

                    Directory.CreateDirectory(strBaseCertificatePath);

                    // copy to build Path
                    string sourceOpenSslIniPath = Path.Combine(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "openssl"), "openssl.ini");
                    String.Concat(SEPERATOR, sourceOpenSslIniPath, SEPERATOR);
                    string strOpensslIniPath = Path.Combine(strBaseCertificatePath, "openssl.ini");
                    opensslinidstpath = SEPERATOR + strOpensslIniPath + SEPERATOR;

                    File.Copy(sourceOpenSslIniPath, strOpensslIniPath, true);

                    if (File.Exists(Path.Combine(new string[] { strOpensslIniPath })))
                    {
                        IniFile myIni = new IniFile(strOpensslIniPath);
                        myIni.IniWriteValue("alt_names", "DNS.1", txtdomainname.Text.Contains("*.") ? txtdomainname.Text : "*." + txtdomainname.Text);
                        if (!string.IsNullOrEmpty(txtdevicename.Text))
                        {
                            myIni.IniWriteValue("alt_names", "DNS.2", txtdevicename.Text);
                        }
                        if (!string.IsNullOrEmpty(txtipaddress.Text))
                        {
                            myIni.IniWriteValue("alt_names", "IP.1", txtipaddress.Text);
                        }
                    }

                    await Task.Factory.StartNew(() =>
                    {
                        GenerateERC(CERT_SIZE_2K);
                        return;
                    });

                    string certificatePath = Path.Combine(strBaseCertificatePath, "cert.pem");
                    string strCertificatePath = SEPERATOR + certificatePath + SEPERATOR;
                    string strRequestPemPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "req.pem") + SEPERATOR;
                    string strTmpPemPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "tmp.pem") + SEPERATOR;
                    string strDevicekeyPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "DASHKey.der") + SEPERATOR;
                    string strDeviceCertPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "DASHCert.der") + SEPERATOR;

                    string tempKeyPemPath = Path.Combine(strBaseCertificatePath, "key.pem");
                    string strKeyPemPath = SEPERATOR + tempKeyPemPath + SEPERATOR;

                    List<Tuple<string, string>> newOpenSSLCommands = new List<Tuple<string, string>>();
                    newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "req -new -nodes -out " + strRequestPemPath + " -sha256 -extensions v3_req -config " + opensslinidstpath + " -subj \"/O=" + strOrganizationName + "/OU=IT Department/emailAddress=" + strEmailAddress + "/L=" + strLocation + "/ST=" + strState + "/C=" + strCountryName + "/CN=" + strCommonName + "\""));
                    newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "ca -batch -out " + strCertificatePath + " -extensions v3_req -config " + opensslinidstpath + " -infiles " + strRequestPemPath + ""));
                    newOpenSSLCommands.Add(new Tuple<string, string>("cmd.exe", "/c move " + strCertificatePath + " " + strTmpPemPath + ""));
                    newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "x509 -in " + strTmpPemPath + " -out " + strCertificatePath + ""));
                    newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "rsa -in " + strKeyPemPath + " -inform PEM -out " + strDevicekeyPath + " -outform DER"));
                    newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "x509 -in " + strCertificatePath + " -inform PEM -out " + strDeviceCertPath + " -outform DER"));

                    foreach (var openSSLCommand in newOpenSSLCommands)
                    {
                        RenteVik.Utilities.Utils.RunCommands(strBaseCertificatePath, openSSLCommand.Item1, openSSLCommand.Item2);
                    }

                    if (File.Exists(certificatePath) && File.Exists(tempKeyPemPath))
                    {
                        strDeviceCert = Path.Combine(strBaseCertificatePath, "omi.pem");
                        strDeviceKey = Path.Combine(strBaseCertificatePath, "omikey.pem");
                        File.Copy(certificatePath, strDeviceCert, true);
                        File.Copy(tempKeyPemPath, strDeviceKey, true);
                    }

                    if (ToggleGeneratemTLSCerts.IsChecked == true)
                    {
                        GenerateMutualAuthenticationCertificate();
                    }

                    isGenerated = true;
                    Close();
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }           
        }
         
        private void GenerateMutualAuthenticationCertificate()
        {
            try
            {
                strBaseCertificatePath = Path.Combine(Global.pathToFile, System.Configuration.ConfigurationManager.AppSettings.Get("FolderName"), "MutualAuthCertificates");

                if (Directory.Exists(strBaseCertificatePath))
                {
                    Directory.Delete(strBaseCertificatePath, true);
                }

                Directory.CreateDirectory(strBaseCertificatePath);

                string sourceFolderPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "openssl");
                if (string.IsNullOrEmpty(opensslpath))
                {
                    opensslpath = Path.Combine(sourceFolderPath, "openssl.exe");
                }
                string sourceOpenSslIniPath = Path.Combine(sourceFolderPath, "openssl.ini");
                String.Concat(SEPERATOR, sourceOpenSslIniPath, SEPERATOR);
                string sourceOpenSslConfPath = Path.Combine(sourceFolderPath, "openssl.cnf");
                string strSourceOpenSslConfPath = SEPERATOR + sourceOpenSslConfPath + SEPERATOR;
                string strOpensslIniPath = Path.Combine(strBaseCertificatePath, "openssl.ini");
                opensslinidstpath = SEPERATOR + strOpensslIniPath + SEPERATOR;

                File.Copy(sourceOpenSslIniPath, strOpensslIniPath, true);

                string ca_key = Path.Combine(strBaseCertificatePath, "ca_key.pem");
                string strCa_key = SEPERATOR + ca_key + SEPERATOR;
                string ca_cert = Path.Combine(strBaseCertificatePath, "ca_cert.pem");
                string strCa_cert = SEPERATOR + ca_cert + SEPERATOR;
                string clientKey = Path.Combine(strBaseCertificatePath, "my-service.key");
                string strClientKey = SEPERATOR + clientKey + SEPERATOR;
                string clientCsr = Path.Combine(strBaseCertificatePath, "my-service.csr");
                string strClientCsr = SEPERATOR + clientCsr + SEPERATOR;

                string signedCertPath = Path.Combine(strBaseCertificatePath, "my-service_crt.pem");
                string strSignedCertPath = SEPERATOR + signedCertPath + SEPERATOR;
                string pfxPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "certificate.pfx") + SEPERATOR;


                List<Tuple<string, string>> newOpenSSLCommands = new List<Tuple<string, string>>();
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "req -new -newkey rsa:2048 -days 365 -nodes -x509 -subj \"/O=" + strOrganizationName + "/OU=IT Department/emailAddress=" + strEmailAddress + "/L=" + strLocation + "/ST=" + strState + "/C=" + strCountryName + "/CN=" + strCommonName + "\" -keyout " + strCa_key+ " -out "+strCa_cert+" -config "+strSourceOpenSslConfPath));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "genrsa -out "+strClientKey+" 2048"));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "req -new -key "+strClientKey+" -out "+strClientCsr+" -subj \"/O=" + strOrganizationName + "/OU=IT Department/emailAddress=" + strEmailAddress + "/L=" + strLocation + "/ST=" + strState + "/C=" + strCountryName + "/CN=" + strCommonName + "\" -config "+strSourceOpenSslConfPath));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "x509 -req -days 365 -in "+strClientCsr+" -CA "+strCa_cert+" -CAkey "+strCa_key+" -CAcreateserial -extensions v3_req -extfile "+strSourceOpenSslConfPath+ " -out " + strSignedCertPath+ ""));
                newOpenSSLCommands.Add(new Tuple<string, string>(opensslpath, "pkcs12 -export -out " + pfxPath + " -inkey " + strClientKey + " -in " + strSignedCertPath + " -passout pass:"));

                foreach (var openSSLCommand in newOpenSSLCommands)
                {
                    RenteVik.Utilities.Utils.RunCommands(strBaseCertificatePath, openSSLCommand.Item1, openSSLCommand.Item2);
                }

                if (File.Exists(signedCertPath) && File.Exists(clientKey))
                {
                    Global.provisioningData.ports.MutualAuthClientCert = signedCertPath;
                    Global.provisioningData.ports.MutualAuthClientPKey = clientKey;
                }

            }
            catch (System.Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        
        /*
         * Validate IPV4 Address.
         */

        private bool IsValidIPAddress(string ip_address)
        {
            IPAddress address;
            // If string contains dot, then we have to validate the IP Address.
            if (ip_address.Contains('.'))
            {
                string[] pieces = ip_address.Split('.');
                if (pieces.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (pieces[i].Length > 1)
                        {
                            pieces[i] = pieces[i].TrimStart(new[] { '0' });
                        }
                    }
                    ip_address = String.Join(".", pieces);
                }
                else
                {
                    return false; // wrong number of parts
                }
            }
            else
            {
                return false; // no dots found
            }
            //Finally utilize IPAddress.TryParse
            if (!IPAddress.TryParse(ip_address, out address))
            {
                return false; // string is not valid by framework definition
            }
            return true;
        }
       
        private bool ValidatemTLSInputs()
        {
            if (ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == false)
            {
                if (txtmTLSPath.Text.Equals(string.Empty))
                {
                    txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Red;
                    lblmTLSwarning.Visibility = Visibility.Visible;
                    lblmTLSwarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    return false;
                }
                else
                {
                    txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblmTLSwarning.Visibility = Visibility.Hidden;
                }
            }
            return true;
        }

        private bool Validateinputs()
        {
            Log.Info("Validating inputs in Generate System certificate.");
            /* To validate the fields */

            bool result = true;

            try
            {
                if (txtdevicename.Text.Equals(string.Empty) && txtdevicename.Visibility == Visibility.Visible)
                {
                    result = false;
                    txtdevicename.BorderBrush = System.Windows.Media.Brushes.Red;
                    lbldevicetwarning.Visibility = Visibility.Visible;
                    lbldevicetwarning.Content = Global.rmLookup.GetString("Devicename_empty");
                }
                else
                {
                    txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lbldevicetwarning.Visibility = Visibility.Hidden;
                }

                if (txtdomainname.Text.Equals(string.Empty) && txtdomainname.Visibility == Visibility.Visible)
                {
                    result = false;
                    txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                    lbldomainnamewarning.Visibility = Visibility.Visible;
                    lbldomainnamewarning.Content = Global.rmLookup.GetString("DomainName_empty");
                }
                else
                {
                    txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lbldomainnamewarning.Visibility = Visibility.Hidden;
                }

                if (!txtipaddress.Text.Equals(string.Empty) && txtipaddress.Visibility == Visibility.Visible)
                {
                    if (!IsValidIPAddress(txtipaddress.Text))
                    {
                        result = false;
                        txtipaddress.BorderBrush = System.Windows.Media.Brushes.Red;
                        lblipaddresswarning.Visibility = Visibility.Visible;
                        lblipaddresswarning.Content = Global.rmLookup.GetString("Ipaddress_Invalid");
                    }
                    else
                    {
                        txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lblipaddresswarning.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblipaddresswarning.Visibility = Visibility.Hidden;
                }

                if (!ValidatemTLSInputs())
                {
                    result = false;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }

            return result;
        }

        // To close the window

        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /*Add DNS and validation to add Ipaddress*/
        private void btnadddnsarray_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtdomainname.Text.Equals(string.Empty))
                {
                    txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                    txtdomainname.Focus();
                }
                else if (ValidateIPv4(txtdomainname.Text))
                {
                    txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                }
                else
                {
                    txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                    txtdomainname.Focus();
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }
        /*
       * Validate IPV4 Address.
       */

        public bool ValidateIPv4(string ipString)
        {
            if (String.IsNullOrWhiteSpace(ipString))
            {
                return false;
            }

            string[] splitValues = ipString.Split('.');
            if (splitValues.Length != 4)
            {
                return false;
            }

            byte tempForParsing;

            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }

        private void btnaddipaddressarray_Click(object sender, RoutedEventArgs e)
        {
        }

        private void maingrid_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /* Load event to load components of the window */
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                var domainName = iPGlobalProperties.DomainName;
                this.ToggleGenerateselfsignedCertificates.IsChecked = true;
                this.ToggleGenerateCertificates.IsChecked = true;
                this.ToggleGeneratemTLSCerts.IsChecked = true;
                this.gridmTLSInputs.Visibility = Visibility.Hidden;

                this.btngeneratesystemcert.Visibility = Visibility.Visible;
                this.btnadd.Visibility = Visibility.Hidden;
                this.txtdomainname.Text = (!domainName.Equals(string.Empty) ? "*." : string.Empty) + IPGlobalProperties.GetIPGlobalProperties().DomainName;
                Hideinputcontrols();
                this.isWindowloaded = true;

                if (!Global.provisioningData.ports.enableMutualAuth)
                {
                    ToggleGeneratemTLSCerts.IsChecked = false;
                    ToggleGeneratemTLSCerts.IsEnabled = false;
                    gridmTLSInputs.Visibility = Visibility.Hidden;
                }

                //To get the details from Organization jsons file
                var strProfiles = string.Empty;
                if (utilityRepository.GetProfilesJSON(Global.datafileFilename, ref strProfiles))
                {
                    Organization org = Newtonsoft.Json.JsonConvert.DeserializeObject<Organization>(strProfiles, new Newtonsoft.Json.JsonSerializerSettings { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None });
                    strOrganizationName = SanitizeSubjectValue(org.Configuration.OrganizationName);
                    strLocation = SanitizeSubjectValue(org.Configuration.City);
                    strState = SanitizeSubjectValue(org.Configuration.State);
                    strCountryName = SanitizeSubjectValue(org.Configuration.Country);
                    strEmailAddress = SanitizeSubjectValue(org.Configuration.Email);
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        public string GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            throw new Exception("No network adapters with an IPv4 address in the system!");
        }

        /* Window closed event to trigger disable blur effect in main window */
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                deviceName = txtdevicename.Text;
                domainName = txtdomainname.Text;

                if (ToggleGenerateselfsignedCertificates.IsChecked == false)
                {
                    selfsignedCertchecked = "unchecked";
                }
                else
                {
                    if (ToggleGenerateCertificates.IsChecked == true && this.createcommoncertificate_grid.Visibility == Visibility.Visible)
                    {
                        commonCertchecked = "checked";
                    }
                    else
                    {
                        commonCertchecked = "uchecked";
                    }
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
            utilityRepository.DisableblureffectonMainwindow();
        }

        /*To validate the common device certificate textbox  and textboxes in input grid with the toggle button*/
        private void ToggleGenerateCertificates_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                Hideinputcontrols();
                String hostName = Dns.GetHostName();
                String currentDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                this.txtdomainname.Text = (!currentDomainName.Equals(string.Empty) ? "*." : string.Empty) + currentDomainName;
            }
        }

        private void ToggleGenerateCertificates_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                Showinputcontrols();
                this.txtdomainname.Text = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
        }

        /* To Hide the labels that adds new domains to the list */
        private void Hideinputcontrols()
        {
            this.lbldevicename.Visibility = Visibility.Hidden;
            this.txtdevicename.Visibility = Visibility.Hidden;
            this.lbldevicetwarning.Visibility = Visibility.Hidden;
            this.lblipaddres.Visibility = Visibility.Hidden;
            this.txtipaddress.Visibility = Visibility.Hidden;
            this.lblipaddresswarning.Visibility = Visibility.Hidden;
            this.lbldomainname_mandatory.Visibility = Visibility.Hidden;
            txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.lbldomainname.Margin = new Thickness(20, 10, 0, 0);
            this.txtdomainname.Margin = new Thickness(20, 34, 0, 0);
            this.lbldomainnamewarning.Margin = new Thickness(20, 59, 0, 0);
        }

        private void Showinputcontrols()
        {
            this.lbldevicename.Visibility = Visibility.Visible;
            this.txtdevicename.Visibility = Visibility.Visible;
            this.lbldevicetwarning.Visibility = Visibility.Visible;
            this.lblipaddres.Visibility = Visibility.Visible;
            this.txtipaddress.Visibility = Visibility.Visible;
            this.lblipaddresswarning.Visibility = Visibility.Visible;
            this.lbldomainname_mandatory.Visibility = Visibility.Visible;
            txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
            txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.lbldomainname.Margin = new Thickness(20, 74, 0, 0);
            this.txtdomainname.Margin = new Thickness(20, 98, 0, 0);
            this.lbldomainnamewarning.Margin = new Thickness(20, 123, 0, 0);
        }

        // To clear all the controls
        private void ToggleGenerateselfsignedCertificates_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.inputs_Grid.Visibility = Visibility.Visible;
                this.btngeneratesystemcert.Visibility = Visibility.Visible;
                this.btngeneratesystemcert.Visibility = Visibility.Visible;
                this.btnadd.Visibility = Visibility.Hidden;
                this.browse_Grid.Visibility = Visibility.Hidden;
                Clearallcontrols();
            }
        }

        private void ToggleGeneratemTLSCerts_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.gridmTLSInputs.Visibility = Visibility.Hidden;
            }
        }

        private void ToggleGeneratemTLSCerts_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.gridmTLSInputs.Visibility = Visibility.Visible;
            }
        }

        private void btnmTLSCert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Reset();
                dialog.Filter = "certificate files (*.pem)|*.pem";
                dialog.ShowDialog();
                if (!dialog.FileName.Equals(string.Empty))
                {
                    if (Path.GetExtension(dialog.FileName).ToLower() == ".pem")
                    {
                        this.txtmTLSPath.Text = Path.GetFullPath(dialog.FileName);
                        this.txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Silver;
                        this.lblmTLSwarning.Content = string.Empty;
                    }
                    else
                    {
                        this.lblmTLSwarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        this.txtmTLSPath.Text = string.Empty;
                        this.txtmTLSPath.Focus();
                        this.txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    txtmTLSPath.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        private void Clearallcontrols()
        {
            try
            {
                this.lblipaddresswarning.Visibility = Visibility.Hidden;
                this.lbldomainname_mandatory.Visibility = Visibility.Hidden;
                this.lblercwarning.Visibility = Visibility.Hidden;
                this.lbldevicecertificatewarning.Visibility = Visibility.Hidden;
                this.lbldevicekeywarning.Visibility = Visibility.Hidden;
                this.txterc.Text = string.Empty;
                this.txtdevicecertificate.Text = string.Empty;
                this.txtdevicekey.Text = string.Empty;
                txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                this.txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        private void ToggleGenerateselfsignedCertificates_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.inputs_Grid.Visibility = Visibility.Hidden;
                this.btngeneratesystemcert.Visibility = Visibility.Hidden;
                this.btngeneratesystemcert.Visibility = Visibility.Hidden;
                this.btnadd.Visibility = Visibility.Visible;
                this.browse_Grid.Visibility = Visibility.Visible;
                Clearallcontrols();
            }
        }

        private bool ValidateInputs()
        {
            /* To validate the fields */

            bool result = true;

            try
            {
                txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;

                lblercwarning.Content = string.Empty;
                lbldevicecertificatewarning.Content = string.Empty;
                lbldevicekeywarning.Content = string.Empty;
                if (ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == false && txtmTLSPath.Text.Equals(string.Empty))
                {
                    lblmTLSwarning.Visibility = Visibility.Visible;
                    lblmTLSwarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Red;
                    result = false;
                }
                else if (txterc.Text.Equals(string.Empty))
                {
                    lblercwarning.Visibility = Visibility.Visible;
                    lblercwarning.Content = Global.rmLookup.GetString("war_ValidcrtFile");
                    txterc.BorderBrush = System.Windows.Media.Brushes.Red;
                    result = false;
                }
                else if (txtdevicecertificate.Text.Equals(string.Empty))
                {
                    lbldevicecertificatewarning.Visibility = Visibility.Visible;
                    lbldevicecertificatewarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                    result = false;
                }
                else if (txtdevicekey.Text.Equals(string.Empty))
                {
                    lbldevicekeywarning.Visibility = Visibility.Visible;
                    lbldevicekeywarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Red;
                    result = false;
                }

                if (!ValidatemTLSInputs())
                {
                    result = false;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }

            return result;
        }

        private void btnrootcertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Reset();
                dialog.Filter = "certificate files (*.crt)|*.crt";
                dialog.ShowDialog();
                if (!dialog.FileName.Equals(string.Empty))
                {
                    if (Path.GetExtension(dialog.FileName).ToLower() == ".crt")
                    {
                        this.txterc.Text = Path.GetFullPath(dialog.FileName);
                        this.txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                        this.lblercwarning.Content = string.Empty;
                    }
                    else
                    {
                        this.lblercwarning.Content = Global.rmLookup.GetString("war_ValidcrtFile");
                        this.txterc.Text = string.Empty;
                        this.txterc.Focus();
                        this.txterc.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    txterc.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        private void btndevicecertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Reset();
                dialog.Filter = "certificate files (*.pem)|*.pem";
                dialog.ShowDialog();
                if (!dialog.FileName.Equals(string.Empty))
                {
                    if (Path.GetExtension(dialog.FileName).ToLower() == ".pem")
                    {
                        this.txtdevicecertificate.Text = Path.GetFullPath(dialog.FileName);
                        this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                        this.lbldevicecertificatewarning.Content = string.Empty;
                    }
                    else
                    {
                        this.lbldevicecertificatewarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        this.txtdevicecertificate.Text = string.Empty;
                        this.txtdevicecertificate.Focus();
                        this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    txtdevicecertificate.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        private void btndevicekey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Reset();
                dialog.Filter = "pem files (*.pem)|*.pem";
                dialog.ShowDialog();
                if (!dialog.FileName.Equals(string.Empty))
                {
                    if (Path.GetExtension(dialog.FileName).ToLower() == ".pem")
                    {
                        this.txtdevicekey.Text = Path.GetFullPath(dialog.FileName);
                        this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
                        this.lbldevicekeywarning.Content = string.Empty;
                    }
                    else
                    {
                        this.lbldevicekeywarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        this.txtdevicekey.Text = string.Empty;
                        this.txtdevicekey.Focus();
                        this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    txtdevicekey.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
        }

        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            /* To validate the input grid add the inputs to the main grid when we choose to upload certificate manually */

            if (ValidateInputs())
            {
                if (txtdevicename != null)
                {
                    strCommonName = SanitizeSubjectValue(txtdomainname.Text);
                }

                strCommonName = strCommonName.Trim();

                if (strCommonName.Length <= 0)
                {
                    strCommonName = "*." + strOrganizationName + ".com";
                }

                if (ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true)
                {
                    GenerateMutualAuthenticationCertificate();
                }
                else
                {
                    Global.provisioningData.ports.MutualAuthClientCert = txtmTLSPath.Text;
                }

                strDeviceCert = txtdevicecertificate.Text;
                strDeviceKey = txtdevicekey.Text;
                strErc = txterc.Text;
                this.isGenerated = true;
                Close();
            }
        }
    }
}
