/*
 * Builds or collects the TLS material for device provisioning and hands it back through public
 * fields and the shared provisioning data. In generate mode, a click validates the inputs,
 * recreates a working folder and copies the bundled configuration into it with the alt names
 * written in. It then runs the bundled openssl.exe, first for a self-signed authority
 * (GenerateERC) and then for a device certificate and key signed by it, and optionally
 * GenerateMutualAuthenticationCertificate for a client certificate in a second folder. In browse
 * mode the user picks existing .crt and .pem files instead. Both paths set isGenerated and close,
 * and Window_Closing records the final field values and toggle states.
 */
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using static System.Net.Mime.MediaTypeNames;

namespace RenteVik
{
    public partial class GeneratesystemCertificate : Window        
    {
        /// <summary>
        /// Set to true only on a successful generate or add, just before Close, so a caller can
        /// tell a completed run from a dismissal.
        /// </summary>
        public bool isGenerated;
        /// <summary>
        /// Output paths read by the caller after the dialog closes: the device certificate, client
        /// certificate, device key and the authority certificate (strErc). In generate mode they
        /// point into the SystemCertificates folder; in browse mode they are the picked files.
        /// </summary>
        public string strDeviceCert = string.Empty;
        public string strMutualAuthCert = string.Empty;
        public string strDeviceKey = string.Empty;
        public string strErc = string.Empty;
        /// <summary>
        /// Toggle states recorded as the strings "checked", "uchecked" or "unchecked" in
        /// Window_Closing; they stay empty unless that branch runs.
        /// </summary>
        public string commonCertchecked = string.Empty;
        public string selfsignedCertchecked = string.Empty;
        /// <summary>
        /// Copied from the text boxes in Window_Closing, so they hold whatever was typed even when
        /// nothing was generated.
        /// </summary>
        public string domainName = string.Empty;
        public string deviceName = string.Empty;
        /// <summary>
        /// Becomes true near the end of Window_Loaded; the toggle handlers ignore events until
        /// then, so the initial IsChecked assignments don't run their show/hide logic.
        /// </summary>
        public bool isWindowloaded;
        /// <summary>
        /// Subject fields loaded from the organization profile in Window_Loaded; they stay empty if
        /// the profile can't be read, and empty values pass through the sanitizers as empty subject
        /// parts.
        /// </summary>
        private string strOrganizationName = string.Empty;
        private string strLocation = string.Empty;
        private string strState = string.Empty;
        private string strCountryName = string.Empty;
        private string strEmailAddress = string.Empty;
        private string strCommonName = string.Empty;
        /// <summary>
        /// Quoted path of the per-run openssl.ini copy passed to -config;
        /// GenerateMutualAuthenticationCertificate overwrites it with a path in its own folder.
        /// </summary>
        private string opensslinidstpath = string.Empty;
        /// <summary>
        /// A single double-quote character wrapped around every file path so paths containing
        /// spaces stay one argument on the command line.
        /// </summary>
        private string SEPERATOR = "\"";
        /// <summary>
        /// Working folder for every command and for all outputs; it is reassigned to the
        /// MutualAuthCertificates folder when the client certificate is made, so anything that
        /// reads it later sees that folder.
        /// </summary>
        private string strBaseCertificatePath = string.Empty;
        /// <summary>
        /// Full path of openssl.exe; it is assigned only inside GenerateERC, and the
        /// device-certificate commands built afterwards read it.
        /// </summary>
        private string opensslpath = string.Empty;
        private IUtilityRepository utilityRepository;

        /// <summary>
        /// RSA key length in bits passed to genrsa for the authority key.
        /// </summary>
        private const string CERT_SIZE_2K = "2048";
        /// <summary>
        /// Wires Esc to close the window and fills every label, button and tooltip with localized
        /// text before the window is shown.
        /// </summary>
        public GeneratesystemCertificate()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            // PreviewKeyDown is the tunneling event, so Esc closes the dialog even while a text
            // box has focus.
            this.PreviewKeyDown += HandleEsc;
            Resourcesettings();
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {                
                this.Close();
            }
        }
        /// <summary>
        /// Every caption comes from Global.rmLookup by key, so the XAML holds no literal text; a
        /// missing key gives whatever the lookup returns for it.
        /// </summary>
        private void Resourcesettings()
        {
            this.Title = Global.rmLookup.GetString("Title_tlscertificate");
            lblgenerateselfsignedcertificate.Content = Global.rmLookup.GetString("lblgenerateselfsignedcertificate");
            lbldevicecertificate.Content = Global.rmLookup.GetString("lbldevicecertificate");
            txtdevicecertificate.ToolTip = Global.rmLookup.GetString("tt_txtdevicecertificate");
            lblcommondevicecertificate.Content = Global.rmLookup.GetString("lblcommondevicecertificate");
            lbldevicename.Content = Global.rmLookup.GetString("lbldevicename");
            txtdevicename.ToolTip = Global.rmLookup.GetString("tt_txtdevicename");
            lbldomainname.Content = Global.rmLookup.GetString("lbldomainname");
            txtdomainname.ToolTip = Global.rmLookup.GetString("tt_txtdomainname");
            lblipaddres.Content = Global.rmLookup.GetString("lblipaddres");
            txtipaddress.ToolTip = Global.rmLookup.GetString("tt_txtipaddress");
            txtgeneratesystemcert.Text = Global.rmLookup.GetString("txtgeneratesystemcert");
            txtBrowsemTLSCerts.Text = Global.rmLookup.GetString("btn_browse");
            btngeneratesystemcert.ToolTip = Global.rmLookup.GetString("tt_btngeneratesystemcert");
            txterc.ToolTip = Global.rmLookup.GetString("tt_btngeneratesystemcert");
            btnrootcertificate.Content = Global.rmLookup.GetString("btn_browse");
            btnrootcertificate.ToolTip = Global.rmLookup.GetString("tt_btnrootcertificate");
            btndevicecertificate.Content = Global.rmLookup.GetString("btn_browse");
            btndevicecertificate.ToolTip = Global.rmLookup.GetString("tt_btndevicecertificate");
            lbldevicekey.Content = Global.rmLookup.GetString("lbldevicekey");
            txtdevicekey.ToolTip = Global.rmLookup.GetString("tt_txtdevicekey");
            btndevicekey.Content = Global.rmLookup.GetString("btn_browse");
            btndevicekey.ToolTip = Global.rmLookup.GetString("tt_btndevicekey");
            btnadd.Content = Global.rmLookup.GetString("btnadd");
            btnadd.ToolTip = Global.rmLookup.GetString("tt_btnadd");
            lblconsolerootcertificate.Content = Global.rmLookup.GetString("lblconsolerootcertificate");
            lblgeneratemTLSCerts.Content = Global.rmLookup.GetString("lblmTLSGenerate");
            lblmTLSCert.Content = Global.rmLookup.GetString("lblmTLSCertPath");
        }

        static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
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

        private void SetTaborder()
        {
            this.txtdevicename.TabIndex = 1;
            this.txtdevicename.IsTabStop = true;
            this.txtdomainname.TabIndex = 2;
            this.txtdomainname.IsTabStop = true;
            this.txtipaddress.TabIndex = 3;
            this.txtipaddress.IsTabStop = true;
            this.btngeneratesystemcert.TabIndex = 4;
            this.btngeneratesystemcert.IsTabStop = true;
        }

        private async Task WaitonTask()
        {
            await Task.Delay(0);
        }

        /// <summary>
        /// Creates the certificate authority in strBaseCertificatePath: the serial file, empty
        /// index, newcerts and private folders, a CA key and a self-signed CA certificate valid
        /// 3650 days, then a .crt copy. These files sit in the same folder that the later "ca
        /// -batch" step runs in, so this must finish before the device certificate is signed. On
        /// success strErc points at DASHCA.crt.
        /// </summary>
        private void GenerateERC(string certSize, bool generateMutualAuth)
        {
            Log.Info("Generating ERC.");
            try
            {
                // GetDirectoryName drops the trailing separator of BaseDirectory, so the openssl
                // folder resolves next to the executable.
                string appBaseDir = Path.GetDirectoryName(AppContext.BaseDirectory);
                string opensslDir = Path.Combine(appBaseDir, "openssl");

                // The folders are created here because the authority step expects them to exist;
                // each path also has a quoted twin for use inside command arguments.
                string strnewcertificate_certpath = Path.Combine(strBaseCertificatePath, "newcerts");
                string tstrnewcertificate_certpath = SEPERATOR + strnewcertificate_certpath + SEPERATOR;
                Directory.CreateDirectory(strnewcertificate_certpath);

                string strprivate_certpath = Path.Combine(strBaseCertificatePath, "private");
                string tstrprivate_certpath = SEPERATOR + strprivate_certpath + SEPERATOR;
                Directory.CreateDirectory(strprivate_certpath);

                // Only the serial and index paths are built here; the commands below create the
                // files themselves.
                string strCertSerial = Path.Combine(strBaseCertificatePath, "serial");
                string tstrCertSerial = SEPERATOR + strCertSerial + SEPERATOR;

                string strCertIndex = Path.Combine(strBaseCertificatePath, "index.txt");
                string tstrCertindex = SEPERATOR + strCertIndex + SEPERATOR;

                // Path.Combine keeps the forward slash in "private/cakey.pem"; Windows accepts
                // mixed separators, so the key lands in the private folder created above.
                string strkeypath = Path.Combine(strBaseCertificatePath, "private/cakey.pem");
                string tstrkeypath = SEPERATOR + strkeypath + SEPERATOR;

                string strkeysrch = Path.Combine(strBaseCertificatePath, "cacert.pem");
                string tstrkeysrch = SEPERATOR + strkeysrch + SEPERATOR;

                // DASHCA.crt is the file the success check looks for and the path that becomes
                // strErc.
                string strDASHCAPath = Path.Combine(strBaseCertificatePath, "DASHCA.crt");
                string tstrDASHCAPath = SEPERATOR + strDASHCAPath + SEPERATOR;

                opensslpath = Path.Combine(opensslDir, "openssl.exe");

                // Each subject part is cleaned and capped: country is cut to 2 characters ("USA"
                // becomes "US") and email to 128; the common name keeps only hostname characters.
                string sanitizedOrg = SanitizeDNComponent(strOrganizationName, 64);
                string sanitizedEmail = SanitizeDNComponent(strEmailAddress, 128);
                string sanitizedLocation = SanitizeDNComponent(strLocation, 64);
                string sanitizedState = SanitizeDNComponent(strState, 64);
                string sanitizedCountry = SanitizeDNComponent(strCountryName, 2);
                string sanitizedCN = SanitizeCommonName(strCommonName, 64);

                var commandList = new List<Tuple<string, string>>();

                // Starts the serial counter at 01 through cmd's echo redirection.
                commandList.Add(new Tuple<string, string>("cmd.exe",
                    $"/c echo 01 > {tstrCertSerial}"));

                // Copying nul creates an empty index file, or empties an existing one because of
                // /y.
                commandList.Add(new Tuple<string, string>("cmd.exe",
                    $"/c copy /y nul {tstrCertindex}"));

                // Generates the authority's RSA private key with the size passed in, here
                // CERT_SIZE_2K.
                commandList.Add(new Tuple<string, string>(opensslpath,
                    $"genrsa -out {tstrkeypath} {certSize}"));

                // Self-signs the authority certificate from that key with the v3_ca extensions,
                // SHA-256 and a 3650-day lifetime. The subject is one quoted -subj argument, which
                // is why slashes and quotes are stripped from every part.
                commandList.Add(new Tuple<string, string>(opensslpath,
                    $"req -new -x509 -extensions v3_ca -key {tstrkeypath} " +
                    $"-out {tstrkeysrch} -days 3650 -sha256 " +
                    $"-config {opensslinidstpath} " +
                    $"-subj \"/O={sanitizedOrg}/OU=IT Department/emailAddress={sanitizedEmail}" +
                    $"/L={sanitizedLocation}/ST={sanitizedState}/C={sanitizedCountry}" +
                    $"/CN={sanitizedCN}\""));

                // Re-encodes cacert.pem as a plain PEM certificate under the DASHCA.crt name.
                commandList.Add(new Tuple<string, string>(opensslpath,
                    $"x509 -in {tstrkeysrch} -out {tstrDASHCAPath}"));

                // Each command has its own try/catch, so a failure is logged and the remaining
                // commands still run; success is judged only by the file check below.
                foreach (var cmd in commandList)
                {
                    try
                    {
                        Utils.RunCommands(strBaseCertificatePath, cmd.Item1, cmd.Item2);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteExceptionLog("Exception :" + ex.Message);
                    }
                }

                // If DASHCA.crt is missing, strErc keeps its old value and the method returns
                // without any error reaching the caller.
                if (File.Exists(strDASHCAPath))
                {
                    strErc = strDASHCAPath;

                    // When a client certificate is to be generated, strMutualAuthCert is set to
                    // the authority certificate path.
                    if (generateMutualAuth)
                    {
                        strMutualAuthCert = strErc;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Generate-mode handler. It validates, fixes the common name, shows the busy state and
        /// rebuilds the SystemCertificates folder from scratch. Then it writes the alt names, runs
        /// GenerateERC off the UI thread, and signs and converts the device certificate. On success
        /// it copies the results to omi.pem and omikey.pem, optionally makes the client
        /// certificate, and closes.
        /// </summary>
        private async void btngeneratesystemcert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is touched on disk unless Validateinputs passes; failed checks only
                // colour fields and show warnings.
                if (Validateinputs())
                {
                    // The common name is always taken from the domain box here, trimmed on the
                    // next line.
                    if (txtdevicename != null)
                    {
                        strCommonName = txtdomainname.Text;
                    }

                    strCommonName = strCommonName.Trim();
                    // An empty domain falls back to a wildcard built from the organization name,
                    // e.g. "Acme Corp" becomes "*.acmecorp.com" (spaces removed, lower-cased).
                    if (strCommonName.Length <= 0)
                    {
                        string result = strOrganizationName.Trim().Replace(" ", string.Empty).ToLower();
                        strCommonName = $"*.{result}.com";
                    }

                    // When no client certificate will be generated, the browsed path is written
                    // straight into the provisioning data, even if it is empty.
                    if (!(ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true))
                    {
                        Global.provisioningData.ports.MutualAuthClientCert = txtmTLSPath.Text;
                    }

                    // Blurs and disables the inputs and shows the busy icon so the user can't edit
                    // fields during the long command run.
                    this.gridinputs.Effect = new BlurEffect();
                    this.gridinputs.IsEnabled = false;
                    this.busyicon.Visibility = Visibility.Visible;
                    this.btngeneratesystemcert.IsEnabled = false;

                    // Any earlier SystemCertificates folder is deleted with all its contents, so
                    // every run starts from an empty folder and an empty index.
                    strBaseCertificatePath = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), "SystemCertificates");

                    if (Directory.Exists(strBaseCertificatePath))
                    {
                        Directory.Delete(strBaseCertificatePath, true);
                    }

                    Directory.CreateDirectory(strBaseCertificatePath);

                    // The bundled openssl.ini is copied into the working folder and edited there;
                    // the original is left unchanged.
                    string appBaseDir = Path.GetDirectoryName(AppContext.BaseDirectory);
                    string opensslDir = Path.Combine(appBaseDir, "openssl");
                    string strDefaultopensslinipath = Path.Combine(opensslDir, "openssl.ini");
                    string strconfigpath = Path.Combine(strBaseCertificatePath, "openssl.ini");
                    // This quoted copy path is the -config used by GenerateERC and the
                    // device-certificate commands.
                    opensslinidstpath = SEPERATOR + strconfigpath + SEPERATOR;

                    File.Copy(strDefaultopensslinipath, strconfigpath, true);

                    // The alt_names section gets DNS.1 = the wildcard domain, DNS.2 = the device
                    // name, and IP.1 = the address when one is entered.
                    if (File.Exists(strconfigpath))
                    {
                        string domain = SanitizeCommonName(txtdomainname.Text, 64);
                        // A domain without "*." gets it added: "example.com" becomes
                        // "*.example.com", while "*.example.com" is kept as is.
                        string formattedDomain = domain.Contains("*.") ? domain : $"*.{domain}";

                        IniFile myIni = new IniFile(strconfigpath);
                        myIni.IniWriteValue("alt_names", "DNS.1", formattedDomain);

                        if (!string.IsNullOrEmpty(txtdevicename.Text))
                        {
                            // Only written when the device-name box has text; that box is hidden
                            // in common-certificate mode but its text is still read.
                            myIni.IniWriteValue("alt_names", "DNS.2", SanitizeCommonName(txtdevicename.Text, 64));
                        }

                        if (!string.IsNullOrEmpty(txtipaddress.Text))
                        {
                            string sanitizedIp = Regex.Replace(txtipaddress.Text.Trim(), @"[^0-9.]", string.Empty);
                            myIni.IniWriteValue("alt_names", "IP.1", sanitizedIp);
                        }
                    }

                    // GenerateERC runs on a worker task so the busy icon keeps animating; the
                    // toggle is read here, on the UI thread, and the await returns to the UI
                    // thread before the next steps use controls.
                    bool generateMutualAuth = ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true;
                    await Task.Factory.StartNew(() =>
                    {
                        GenerateERC(CERT_SIZE_2K, generateMutualAuth);
                    });

                    // cert.pem is the signed device certificate; req.pem, tmp.pem and key.pem are
                    // working files in the same folder.
                    string strCertPath = Path.Combine(strBaseCertificatePath, "cert.pem");
                    string tstrCertPath = SEPERATOR + strCertPath + SEPERATOR;

                    string strCertRequestPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "req.pem") + SEPERATOR;
                    string strCertTmpPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "tmp.pem") + SEPERATOR;
                    // DER copies of the device key and certificate are written next to the PEM
                    // files.
                    string strOmiKeyPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "DASHKey.der") + SEPERATOR;
                    string strOmiCertPath = SEPERATOR + Path.Combine(strBaseCertificatePath, "DASHCert.der") + SEPERATOR;

                    string strOmikeytempPath = Path.Combine(strBaseCertificatePath, @"key.pem");
                    string tstrOmikeytempPath = SEPERATOR + strOmikeytempPath + SEPERATOR;

                    var commandlist = new List<Tuple<string, string>>();

                    // The subject is rebuilt with the same cleaning as the authority, so the
                    // device certificate carries the same organization fields and the chosen
                    // common name.
                    string sanitizedOrg = SanitizeDNComponent(strOrganizationName, 64);
                    string sanitizedEmail = SanitizeDNComponent(strEmailAddress, 128);
                    string sanitizedLocation = SanitizeDNComponent(strLocation, 64);
                    string sanitizedState = SanitizeDNComponent(strState, 64);
                    string sanitizedCountry = SanitizeDNComponent(strCountryName, 2);
                    string sanitizedCN = SanitizeCommonName(strCommonName, 64);

                    // Creates an unencrypted (-nodes) certificate request with the v3_req
                    // extensions, which read the alt_names written above. This relies on
                    // opensslpath having been set by GenerateERC.
                    commandlist.Add(new Tuple<string, string>(
                        opensslpath,
                        $"req -new -nodes -out {strCertRequestPath} -sha256 -extensions v3_req " +
                        $"-config {opensslinidstpath} " +
                        $"-subj \"/O={sanitizedOrg}/OU=IT Department/emailAddress={sanitizedEmail}" +
                        $"/L={sanitizedLocation}/ST={sanitizedState}/C={sanitizedCountry}" +
                        $"/CN={sanitizedCN}\""));

                    // Signs the request with the authority made by GenerateERC in this folder;
                    // -batch answers the confirmation prompts so the run needs no input.
                    commandlist.Add(new Tuple<string, string>(
                        opensslpath,
                        $"ca -batch -out {tstrCertPath} -extensions v3_req " +
                        $"-config {opensslinidstpath} " +
                        $"-infiles {strCertRequestPath}"));

                    // The signed certificate is moved aside so the next step can write a clean
                    // copy back under the cert.pem name.
                    commandlist.Add(new Tuple<string, string>("cmd.exe",
                        $"/c move {tstrCertPath} {strCertTmpPath}"));

                    // x509 writes only the PEM certificate, so cert.pem no longer carries the text
                    // form that the ca step puts in front of it.
                    commandlist.Add(new Tuple<string, string>(
                        opensslpath,
                        $"x509 -in {strCertTmpPath} -out {tstrCertPath}"));

                    // Converts the device private key from PEM to DER.
                    commandlist.Add(new Tuple<string, string>(
                        opensslpath,
                        $"rsa -in {tstrOmikeytempPath} -inform PEM -out {strOmiKeyPath} -outform DER"));

                    // Converts the device certificate from PEM to DER.
                    commandlist.Add(new Tuple<string, string>(
                        opensslpath,
                        $"x509 -in {tstrCertPath} -inform PEM -out {strOmiCertPath} -outform DER"));

                    // Unlike GenerateERC, these commands share one try/catch around the whole
                    // handler.
                    foreach (var cmd in commandlist)
                    {
                        Utils.RunCommands(strBaseCertificatePath, cmd.Item1, cmd.Item2);
                    }

                    // strDeviceCert and strDeviceKey are only set when both the certificate and
                    // the key exist; otherwise they stay empty and the dialog closes with
                    // isGenerated false.
                    if (File.Exists(strCertPath) && File.Exists(strOmikeytempPath))
                    {
                        strDeviceCert = Path.Combine(strBaseCertificatePath, "omi.pem");
                        strDeviceKey = Path.Combine(strBaseCertificatePath, "omikey.pem");

                        File.Copy(strCertPath, strDeviceCert, true);
                        File.Copy(strOmikeytempPath, strDeviceKey, true);
                    }

                    // This runs last because it reassigns strBaseCertificatePath and
                    // opensslinidstpath, which the steps above still needed.
                    if (ToggleGeneratemTLSCerts.IsChecked == true)
                    {
                        GenerateMutualAuthenticationCertificate();
                    }

                    // Close raises Window_Closing, which records the text boxes and toggle states
                    // for the caller.
                    isGenerated = File.Exists(strDeviceCert) && File.Exists(strDeviceKey);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
                // The inputs are usable again after a failed run.
                this.gridinputs.Effect = null;
                this.gridinputs.IsEnabled = true;
                this.busyicon.Visibility = Visibility.Hidden;
                this.btngeneratesystemcert.IsEnabled = true;
            }
        }

        /// <summary>
        /// Creates a separate self-signed CA and a client certificate signed by it in a fresh
        /// MutualAuthCertificates folder, then stores the client certificate and key paths in the
        /// provisioning data. The earlier folder's outputs are unaffected; only the shared path
        /// fields change.
        /// </summary>
        private void GenerateMutualAuthenticationCertificate()
        {
            try
            {
                // As with SystemCertificates, any earlier folder is deleted first so old keys
                // never mix with new ones.
                strBaseCertificatePath = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), "MutualAuthCertificates");

                if (Directory.Exists(strBaseCertificatePath))
                {
                    Directory.Delete(strBaseCertificatePath, true);
                }

                Directory.CreateDirectory(strBaseCertificatePath);

                string appBaseDir = Path.GetDirectoryName(AppContext.BaseDirectory);
                string opensslDir = Path.Combine(appBaseDir, "openssl");
                if (string.IsNullOrEmpty(opensslpath))
                {
                    opensslpath = Path.Combine(opensslDir, "openssl.exe");
                }
                string strDefaultopensslinipath = Path.Combine(opensslDir, "openssl.ini");
                string strDefaultopensslcnfpath = Path.Combine(opensslDir, "openssl.cnf");
                string tstrDefaultopensslcnfpath = SEPERATOR + strDefaultopensslcnfpath + SEPERATOR;

                // The bundled openssl.ini is copied here and opensslinidstpath is pointed at it;
                // the commands below pass the bundled openssl.cnf to -config and -extfile.
                string strconfigpath = Path.Combine(strBaseCertificatePath, "openssl.ini");
                opensslinidstpath = SEPERATOR + strconfigpath + SEPERATOR;

                File.Copy(strDefaultopensslinipath, strconfigpath, true);

                // ca_key.pem and ca_cert.pem are this method's own authority, separate from the
                // one GenerateERC made.
                string strCAKeyPath = Path.Combine(strBaseCertificatePath, @"ca_key.pem");
                string tstrCAKeyPath = SEPERATOR + strCAKeyPath + SEPERATOR;
                string strCAPath = Path.Combine(strBaseCertificatePath, @"ca_cert.pem");
                string tstrCAPath = SEPERATOR + strCAPath + SEPERATOR;

                string strClientKeyPath = Path.Combine(strBaseCertificatePath, @"my-service.key");
                string tstrClientKeyPath = SEPERATOR + strClientKeyPath + SEPERATOR;
                string strClientReqPath = Path.Combine(strBaseCertificatePath, @"my-service.csr");
                string tstrClientReqPath = SEPERATOR + strClientReqPath + SEPERATOR;
                string strClientPemPath = Path.Combine(strBaseCertificatePath, @"my-service_crt.pem");
                string tstrClientPemPath = SEPERATOR + strClientPemPath + SEPERATOR;
                // The PFX path is built quoted because it is only used inside a command.
                string strClientPFXPath = SEPERATOR + Path.Combine(strBaseCertificatePath, @"certificate.pfx") + SEPERATOR;

                var commandlist = new List<Tuple<string, string>>();

                string sanitizedOrg = SanitizeDNComponent(strOrganizationName, 64);
                string sanitizedEmail = SanitizeDNComponent(strEmailAddress, 128);
                string sanitizedLocation = SanitizeDNComponent(strLocation, 64);
                string sanitizedState = SanitizeDNComponent(strState, 64);
                string sanitizedCountry = SanitizeDNComponent(strCountryName, 2);
                string sanitizedCN = SanitizeCommonName(strCommonName, 64);

                // One command makes both a new 2048-bit unencrypted key and a self-signed CA
                // certificate valid 365 days, with the same cleaned subject as the device
                // certificate.
                commandlist.Add(new Tuple<string, string>(opensslpath,
                    $"req -new -newkey rsa:2048 -days 365 -nodes -x509 " +
                    $"-subj \"/O={sanitizedOrg}/OU=IT Department/emailAddress={sanitizedEmail}" +
                    $"/L={sanitizedLocation}/ST={sanitizedState}/C={sanitizedCountry}/CN={sanitizedCN}\" " +
                    $"-keyout {tstrCAKeyPath} -out {tstrCAPath} -config {tstrDefaultopensslcnfpath}"));

                // The client's own 2048-bit RSA key.
                commandlist.Add(new Tuple<string, string>(opensslpath,
                    $"genrsa -out {tstrClientKeyPath} 2048"));

                // Certificate request for the client key, with the same subject fields and common
                // name.
                commandlist.Add(new Tuple<string, string>(opensslpath,
                    $"req -new -key {tstrClientKeyPath} -out {tstrClientReqPath} " +
                    $"-subj \"/O={sanitizedOrg}/OU=IT Department/emailAddress={sanitizedEmail}" +
                    $"/L={sanitizedLocation}/ST={sanitizedState}/C={sanitizedCountry}/CN={sanitizedCN}\" " +
                    $"-config {tstrDefaultopensslcnfpath}"));

                // Signs the client request with the CA key for 365 days; -CAcreateserial lets
                // openssl create the serial file, since this folder has none.
                commandlist.Add(new Tuple<string, string>(opensslpath,
                    $"x509 -req -days 365 -in {tstrClientReqPath} -CA {tstrCAPath} -CAkey {tstrCAKeyPath} " +
                    $"-CAcreateserial -extensions v3_req -extfile {tstrDefaultopensslcnfpath} -out {tstrClientPemPath}"));

                // Bundles the client key and certificate into certificate.pfx.
                commandlist.Add(new Tuple<string, string>(opensslpath,
                    $"pkcs12 -export -out {strClientPFXPath} -inkey {tstrClientKeyPath} " +
                    $"-in {tstrClientPemPath} -passout pass:"));

                // Commands run in order with this folder as the working directory; each depends on
                // files written by the ones before it.
                foreach (var item in commandlist)
                {
                    Utils.RunCommands(strBaseCertificatePath, item.Item1, item.Item2);
                }

                // The provisioning data only changes when both the signed client certificate and
                // its key exist; otherwise the previous values remain.
                if (File.Exists(strClientPemPath) && File.Exists(strClientKeyPath))
                {
                    Global.provisioningData.ports.MutualAuthClientCert = strClientPemPath;
                    Global.provisioningData.ports.MutualAuthClientPKey = strClientKeyPath;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Accepts only dotted IPv4 text with exactly four parts, strips leading zeros from each
        /// part and lets IPAddress.TryParse decide the rest.
        /// </summary>
        private bool IsValidIPAddress(string ip_address)
        {
            IPAddress pAddress;
            if (ip_address.Contains('.'))
            {
                // Exactly four parts are required, which keeps short forms such as "10.1" from
                // reaching TryParse; the first length test is implied by the second.
                string[] octets = ip_address.Split('.');
                if (octets.Length > 0 && octets.Length == 4)
                {
                    for (int index = 0; index < 4; index++)
                    {
                        if (octets[index].Length > 1)
                        {
                            octets[index] = octets[index].TrimStart('0');
                        }
                    }
                    ip_address = string.Join(".", octets);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            if (!IPAddress.TryParse(ip_address, out pAddress))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A browsed client certificate path is required only when the mutual-auth toggle is
        /// enabled and explicitly unchecked. When the toggle is disabled or checked this returns
        /// true without touching the warning.
        /// </summary>
        private bool ValidatemTLSInputs()
        {
            if (ToggleGeneratemTLSCerts.IsEnabled)
            {
                if (ToggleGeneratemTLSCerts.IsChecked == false)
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
            }
            return true;
        }
        /// <summary>
        /// Generate-mode validation. Every check runs, so all invalid fields are marked at once,
        /// and hidden fields are not required. An empty IP is allowed, but a typed one must pass
        /// IsValidIPAddress.
        /// </summary>
        private bool Validateinputs()
        {
            Log.Info("Validating inputs in Generate System certificate.");
            bool ret = true;
            try
            {
                // The device name is mandatory only while its box is visible, i.e. when the
                // common-certificate toggle is off.
                if (txtdevicename.Text.Equals(string.Empty) && (this.txtdevicename.Visibility == Visibility.Visible))
                {
                    ret = false;
                    this.txtdevicename.BorderBrush = System.Windows.Media.Brushes.Red;
                    lbldevicetwarning.Visibility = Visibility.Visible;
                    this.lbldevicetwarning.Content = Global.rmLookup.GetString("Devicename_empty");
                }
                else
                {
                    this.txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lbldevicetwarning.Visibility = Visibility.Hidden;
                }
                // The domain box is visible in both layouts, so in practice it is always required
                // here.
                if (txtdomainname.Text.Equals(string.Empty) && (this.txtdomainname.Visibility == Visibility.Visible))
                {
                    ret = false;
                    this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                    lbldomainnamewarning.Visibility = Visibility.Visible;
                    this.lbldomainnamewarning.Content = Global.rmLookup.GetString("DomainName_empty");
                }
                else
                {
                    this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lbldomainnamewarning.Visibility = Visibility.Hidden;
                }
                // Only a non-empty, visible IP field is checked; an empty or hidden one resets the
                // field to its normal look.
                if (!txtipaddress.Text.Equals(string.Empty) && (this.txtipaddress.Visibility == Visibility.Visible))
                {
                    if (!IsValidIPAddress(txtipaddress.Text))
                    {
                        ret = false;
                        this.txtipaddress.BorderBrush = System.Windows.Media.Brushes.Red;
                        lblipaddresswarning.Visibility = Visibility.Visible;
                        this.lblipaddresswarning.Content = Global.rmLookup.GetString("Ipaddress_Invalid");
                    }
                    else
                    {
                        this.txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lblipaddresswarning.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    this.txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblipaddresswarning.Visibility = Visibility.Hidden;
                }

                // The client-certificate check is combined last, so its warning appears alongside
                // the others.
                if (!ValidatemTLSInputs())
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return ret;
        }

        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handler for the collapsed plus button next to the domain box: it accepts the domain text
        /// only if it is a dotted IPv4 address and otherwise marks the box red and focuses it. It
        /// stores nothing.
        /// </summary>
        private void btnadddnsarray_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtdomainname.Text.Equals(string.Empty))
                {
                    this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                    this.txtdomainname.Focus();
                    return;
                }
                else
                {
                    if (ValidateIPv4(txtdomainname.Text))
                    {
                        this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    }
                    else
                    {
                        this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Red;
                        this.txtdomainname.Focus();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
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

            // All stops at the first part that fails to parse; the parsed values are discarded.
            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }

        private void btnaddipaddressarray_Click(object sender, RoutedEventArgs e)
        {
        }

        private void maingrid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the default state: self-signed generation on, common certificate on, client
        /// certificate generation on with its path row hidden. It fills the domain from the
        /// machine's DNS domain and loads the organization fields for the certificate subject from
        /// the stored profile.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is empty on a machine that is not joined to a domain.
                string szDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

                // These run while isWindowloaded is still false, so their Checked handlers do
                // nothing and the layout is set explicitly below.
                ToggleGenerateselfsignedCertificates.IsChecked = true;
                ToggleGenerateCertificates.IsChecked = true;
                ToggleGeneratemTLSCerts.IsChecked = true;

                // Client certificate generation starts checked, so the browse row for an existing
                // certificate stays hidden.
                gridmTLSInputs.Visibility = Visibility.Hidden;

                btngeneratesystemcert.Visibility = Visibility.Visible;
                btnadd.Visibility = Visibility.Hidden;
                // A domain of "corp.example" gives "*.corp.example"; an empty domain leaves the
                // box empty.
                txtdomainname.Text = (!(szDomainName.Equals(string.Empty)) ? "*." : string.Empty) + IPGlobalProperties.GetIPGlobalProperties().DomainName;

                // Called directly because the Checked handler was skipped above; it moves the
                // domain box up into the device-name row.
                Hideinputcontrols();
                isWindowloaded = true;
                
                // When mutual auth is off in the provisioning data, the toggle is turned off and
                // disabled, so ValidatemTLSInputs never demands a path.
                if (!Global.provisioningData.ports.enableMutualAuth)
                {
                    ToggleGeneratemTLSCerts.IsChecked = false;
                    ToggleGeneratemTLSCerts.IsEnabled = false;
                    // Unchecking above fires the Unchecked handler, now that isWindowloaded is
                    // true, which shows the path row; this line hides it again, so it must stay
                    // after those two lines.
                    gridmTLSInputs.Visibility = Visibility.Hidden;
                }

                string jsonData = String.Empty;
                // The organisation file is named after the company in the root settings, as the
                // Home page writes it. TypeNameHandling.None makes the JSON read only into the
                // declared Organization shape, ignoring any type names in the data.
                if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonData)
                    && utilityRepository.GetProfilesJSON(JsonConvert.DeserializeObject<ProvisioningData>(jsonData).Companyname, ref jsonData))
                {
                    Organization organization = JsonConvert.DeserializeObject<Organization>(jsonData, new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None
                    });

                    strOrganizationName = organization.Configuration.OrganizationName;
                    strLocation = organization.Configuration.City;
                    strState = organization.Configuration.State;
                    strCountryName = organization.Configuration.Country;
                    strEmailAddress = organization.Configuration.Email;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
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

        /// <summary>
        /// Runs on every close, including Esc, to copy the text boxes and toggle states into the
        /// public fields, then clears the main window blur. The blur call sits outside the try so
        /// it runs even if recording fails.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                deviceName = txtdevicename.Text;
                domainName = txtdomainname.Text;                
                // With self-signed generation off, only selfsignedCertchecked is set; with it on,
                // only commonCertchecked is set.
                if (ToggleGenerateselfsignedCertificates.IsChecked == false)
                {
                    selfsignedCertchecked = "unchecked";
                }
                else
                {
                    if ((this.createcommoncertificate_grid.Visibility == Visibility.Visible) && ToggleGenerateCertificates.IsChecked == true)
                    {
                        commonCertchecked = "checked";
                    }
                    else
                    {
                        commonCertchecked = "uchecked";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            // Removes the blur that the main window shows while this dialog is open.
            utilityRepository.DisableblureffectonMainwindow();
        }

        /// <summary>
        /// Switches to the common certificate: device name and IP are hidden and the domain is
        /// reset to a wildcard of the machine's DNS domain, or left empty when it has none.
        /// </summary>
        private void ToggleGenerateCertificates_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                Hideinputcontrols();
                String currentDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                this.txtdomainname.Text = (!currentDomainName.Equals(string.Empty) ? "*." : string.Empty) + currentDomainName;
            }
        }

        /// <summary>
        /// Switches to a per-device certificate: device name and IP are shown and the domain is
        /// filled without the wildcard prefix.
        /// </summary>
        private void ToggleGenerateCertificates_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                Showinputcontrols();
                txtdomainname.Text = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
        }
        /// <summary>
        /// Layout for the common certificate: device name, IP and their warnings are hidden,
        /// borders reset to silver, and the domain label, box and warning move up to the top row.
        /// </summary>
        private void Hideinputcontrols()
        {
            this.lbldevicename.Visibility = Visibility.Hidden;
            this.txtdevicename.Visibility = Visibility.Hidden;
            this.lbldevicetwarning.Visibility = System.Windows.Visibility.Hidden;
            this.lblipaddres.Visibility = Visibility.Hidden;
            this.txtipaddress.Visibility = Visibility.Hidden;
            this.lblipaddresswarning.Visibility = System.Windows.Visibility.Hidden;
            lbldomainname_mandatory.Visibility = System.Windows.Visibility.Hidden;
            this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
            // These margins put the domain row where the device-name row sits (top 10/34/59).
            this.lbldomainname.Margin = new Thickness(20, 10, 0, 0);
            this.txtdomainname.Margin = new Thickness(20, 34, 0, 0);
            this.lbldomainnamewarning.Margin = new Thickness(20, 59, 0, 0);
        }

        /// <summary>
        /// Layout for a per-device certificate: device name, IP and their warnings become visible
        /// and the domain row moves down below them.
        /// </summary>
        private void Showinputcontrols()
        {
            this.lbldevicename.Visibility = Visibility.Visible;
            this.txtdevicename.Visibility = Visibility.Visible;
            this.lbldevicetwarning.Visibility = System.Windows.Visibility.Visible;
            this.lblipaddres.Visibility = Visibility.Visible;
            this.txtipaddress.Visibility = Visibility.Visible;
            this.lblipaddresswarning.Visibility = System.Windows.Visibility.Visible;
            lbldomainname_mandatory.Visibility = System.Windows.Visibility.Visible;
            this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
            this.txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
            // Moving the domain row 64 pixels down clears space for the device-name and IP row
            // above it.
            this.lbldomainname.Margin = new Thickness(20, 74, 0, 0);
            this.txtdomainname.Margin = new Thickness(20, 98, 0, 0);
            this.lbldomainnamewarning.Margin = new Thickness(20, 123, 0, 0);
        }

        /// <summary>
        /// Back to generate mode: the generation inputs and the Generate button are shown, the
        /// browse grid and the Add button are hidden, and picked paths and warnings are cleared.
        /// </summary>
        private void ToggleGenerateselfsignedCertificates_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.inputs_Grid.Visibility = Visibility.Visible;
                this.btngeneratesystemcert.Visibility = Visibility.Visible;
                this.btngeneratesystemcert.Visibility = Visibility.Visible;
                btnadd.Visibility = Visibility.Hidden;
                browse_Grid.Visibility = Visibility.Hidden;
                Clearallcontrols();
            }
        }
        /// <summary>
        /// Generating the client certificate means no existing file is needed, so the path row is
        /// hidden.
        /// </summary>
        private void ToggleGeneratemTLSCerts_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                gridmTLSInputs.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Turning generation off shows the path row, which ValidatemTLSInputs then requires.
        /// </summary>
        private void ToggleGeneratemTLSCerts_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                gridmTLSInputs.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Lets the user pick an existing client certificate; only a .pem extension (any case) is
        /// accepted and the full path goes into the read-only box.
        /// </summary>
        private void btnmTLSCert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Reset();
                fileDialog.Filter = "certificate files (*.pem)|*.pem";
                fileDialog.ShowDialog();
                // Cancelling the dialog leaves FileName empty, which clears any path picked
                // before.
                if (!(fileDialog.FileName).Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".pem")
                    {
                        txtmTLSPath.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lblmTLSwarning.Content = string.Empty;
                    }
                    else
                    {
                        lblmTLSwarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        txtmTLSPath.Text = string.Empty;
                        txtmTLSPath.Focus();
                        txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    txtmTLSPath.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Clears the three browse paths, hides their warnings and resets all borders to silver; it
        /// is used whenever the mode toggle flips so leftovers from one mode can't carry into the
        /// other.
        /// </summary>
        private void Clearallcontrols()
        {
            try
            {
                lblipaddresswarning.Visibility = Visibility.Hidden;
                lbldomainname_mandatory.Visibility = Visibility.Hidden;
                lblercwarning.Visibility = Visibility.Hidden;
                lbldevicecertificatewarning.Visibility = Visibility.Hidden;
                lbldevicekeywarning.Visibility = Visibility.Hidden;
                txterc.Text = string.Empty;
                txtdevicecertificate.Text = string.Empty;
                txtdevicekey.Text = string.Empty;
                txtipaddress.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicename.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdomainname.BorderBrush = System.Windows.Media.Brushes.Silver;
                txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Switches to browse mode: the generation inputs and the Generate button are hidden, and
        /// the browse grid with the Add button is shown.
        /// </summary>
        private void ToggleGenerateselfsignedCertificates_Unchecked(object sender, RoutedEventArgs e)
        {
            if (isWindowloaded)
            {
                this.inputs_Grid.Visibility = Visibility.Hidden;
                this.btngeneratesystemcert.Visibility = Visibility.Hidden;
                this.btngeneratesystemcert.Visibility = Visibility.Hidden;
                btnadd.Visibility = Visibility.Visible;
                browse_Grid.Visibility = Visibility.Visible;
                Clearallcontrols();
            }
        }

        /// <summary>
        /// Browse-mode validation used by btnadd_Click; it differs from Validateinputs only by the
        /// case of one letter. Warnings are reset first, then a missing client certificate path
        /// returns at once, and otherwise only the first missing file of authority, device
        /// certificate or key is flagged.
        /// </summary>
        private bool ValidateInputs()
        {
            bool ret = true;
            try
            {
                this.txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
                lblercwarning.Content = string.Empty;
                lbldevicecertificatewarning.Content = string.Empty;
                lbldevicekeywarning.Content = string.Empty;

                // This early return means the three file paths are not checked until a client
                // certificate path is chosen.
                if (ToggleGeneratemTLSCerts.IsEnabled)
                {
                    if (ToggleGeneratemTLSCerts.IsChecked == false)
                    {
                        if (txtmTLSPath.Text.Equals(string.Empty))
                        {                            
                            lblmTLSwarning.Visibility = Visibility.Visible;
                            lblmTLSwarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                            txtmTLSPath.BorderBrush = System.Windows.Media.Brushes.Red;
                            ret = false;
                            return ret;
                        }
                    }
                }

                // With an else-if chain, empty certificate and key boxes give only the certificate
                // warning; the key warning appears on the next try.
                if (txterc.Text.Equals(string.Empty))
                {
                    lblercwarning.Visibility = Visibility.Visible;
                    lblercwarning.Content = Global.rmLookup.GetString("war_ValidcrtFile");
                    this.txterc.BorderBrush = System.Windows.Media.Brushes.Red;
                    ret = false;
                }
                else if (txtdevicecertificate.Text.Equals(string.Empty))
                {
                    lbldevicecertificatewarning.Visibility = Visibility.Visible;
                    lbldevicecertificatewarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                    ret = false;
                }
                else if (txtdevicekey.Text.Equals(string.Empty))
                {
                    lbldevicekeywarning.Visibility = Visibility.Visible;
                    lbldevicekeywarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                    this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Red;
                    ret = false;
                }

                if(!ValidatemTLSInputs())
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Picks the authority certificate; only a .crt extension is accepted, and a cancelled
        /// dialog clears the path.
        /// </summary>
        private void btnrootcertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Reset();
                fileDialog.Filter = "certificate files (*.crt)|*.crt";
                fileDialog.ShowDialog();
                if (!(fileDialog.FileName).Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".crt")
                    {
                        this.txterc.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        this.txterc.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lblercwarning.Content = string.Empty;
                    }
                    else
                    {
                        lblercwarning.Content = Global.rmLookup.GetString("war_ValidcrtFile");
                        this.txterc.Text = string.Empty;
                        this.txterc.Focus();
                        this.txterc.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    this.txterc.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Picks the device certificate; only .pem is accepted, and a cancelled dialog clears the
        /// path.
        /// </summary>
        private void btndevicecertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Reset();
                fileDialog.Filter = "certificate files (*.pem)|*.pem";
                fileDialog.ShowDialog();
                
                if (!(fileDialog.FileName).Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".pem")
                    {
                        this.txtdevicecertificate.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lbldevicecertificatewarning.Content = string.Empty;
                    }
                    else
                    {
                        lbldevicecertificatewarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        this.txtdevicecertificate.Text = string.Empty;
                        this.txtdevicecertificate.Focus();
                        this.txtdevicecertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    this.txtdevicecertificate.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Picks the device private key; only .pem is accepted, and a cancelled dialog clears the
        /// path.
        /// </summary>
        private void btndevicekey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Reset();
                fileDialog.Filter = "pem files (*.pem)|*.pem";
                fileDialog.ShowDialog();
                if (!(fileDialog.FileName).Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".pem")
                    {
                        this.txtdevicekey.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Silver;
                        lbldevicekeywarning.Content = string.Empty;
                    }
                    else
                    {
                        lbldevicekeywarning.Content = Global.rmLookup.GetString("war_ValidpemFile");
                        this.txtdevicekey.Text = string.Empty;
                        this.txtdevicekey.Focus();
                        this.txtdevicekey.BorderBrush = System.Windows.Media.Brushes.Red;
                        return;
                    }
                }
                else
                {
                    this.txtdevicekey.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Cleans one subject part for the -subj argument: null or empty gives empty, otherwise it
        /// trims and then cuts to maxLength.
        /// </summary>
        private static string SanitizeDNComponent(string input, int maxLength = 64)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            // Removes '/', '"', '\', ',', CR, LF and NUL, because '/' starts a new subject field
            // and '"' would end the quoted argument; e.g. "Acme, Inc/Labs" becomes "Acme IncLabs".
            string sanitized = Regex.Replace(input.Trim(), @"[/""\\,\r\n\0]", string.Empty);

            return sanitized.Length > maxLength ? sanitized.Substring(0, maxLength) : sanitized;
        }

        /// <summary>
        /// Keeps only letters, digits, '.', '-' and '*', trims, then cuts to maxLength; null or
        /// empty gives empty.
        /// </summary>
        private static string SanitizeCommonName(string input, int maxLength = 64)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            // E.g. "my host_01" becomes "myhost01" and "*.example.com" is unchanged.
            string sanitized = Regex.Replace(input.Trim(), @"[^a-zA-Z0-9.\-\*]", string.Empty);

            return sanitized.Length > maxLength ? sanitized.Substring(0, maxLength) : sanitized;
        }

        /// <summary>
        /// Browse-mode handler: after ValidateInputs it fixes the common name and either generates
        /// a client certificate or records the browsed one. It then copies the three picked paths
        /// into the output fields and closes.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {           
            if (ValidateInputs())
            {
                if (txtdevicename != null)
                {
                    strCommonName = txtdomainname.Text;
                }

                strCommonName = strCommonName.Trim();
                if (strCommonName.Length <= 0)
                {
                    // Unlike the generate path, spaces and case are kept here: "Acme Corp" gives
                    // "*.Acme Corp.com", which SanitizeCommonName later turns into
                    // "*.AcmeCorp.com" in the client subject.
                    strCommonName = "*." + strOrganizationName + ".com";
                }

                // The client certificate is generated only when the toggle is both enabled and
                // checked; otherwise the browsed path, possibly empty, is stored.
                if (ToggleGeneratemTLSCerts.IsEnabled && ToggleGeneratemTLSCerts.IsChecked == true)
                {
                    GenerateMutualAuthenticationCertificate();
                }
                else
                {
                    Global.provisioningData.ports.MutualAuthClientCert = txtmTLSPath.Text;
                }

                // The picked files are passed on by path; nothing is copied or checked for content
                // here.
                strDeviceCert = txtdevicecertificate.Text;
                strDeviceKey = txtdevicekey.Text;
                strErc = txterc.Text;
                isGenerated = true;
                this.Close();
            }
        }
    }
}
