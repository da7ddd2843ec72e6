/*
 * Adds a crypto to the store: the user names it, picks the five AEPP files and types a password
 * twice. The files are copied into the folder pathToFile\ConfigFolderName\<name>, which
 * KDF.SaveEncryptedPackage turns into the encrypted crypto file that the Package page lists.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for Addnewprofile.xaml
    /// </summary>
    public partial class Addnewprofile : Window
    {
        /// <summary>
        /// Name of the crypto saved, read by the Package page when the dialog returns true.
        /// </summary>
        public string strCryptoName = string.Empty;

        private readonly IUtilityRepository utilityRepository;

        public Addnewprofile()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            Resourcesettings();
        }

        private void Resourcesettings()
        {
            Title = Global.rmLookup.GetString("addnewprofiletitle");
            txtaddnewprofile.Text = Global.rmLookup.GetString("txtaddnewprofile");
            lblpackagename.Content = Global.rmLookup.GetString("lblpackagename");
            lblsigningcertificate.Content = Global.rmLookup.GetString("lblsigningcertificate");
            lblsigningkey.Content = Global.rmLookup.GetString("lblsigningkey");
            lblencryptionkey.Content = Global.rmLookup.GetString("lblencryptionkey");
            lbldecryptionkey.Content = Global.rmLookup.GetString("lbldecryptionkey");
            lblenterpriserootcertificate.Content = Global.rmLookup.GetString("lblenterpriserootcertificate");
            lblpassword.Content = Global.rmLookup.GetString("lblpassword");
            lblconfirmpassword.Content = Global.rmLookup.GetString("confirm_store_password");
            chkstorePassinCredManager.Content = Global.rmLookup.GetString("chkstorePassinCredManager");
            btnadd.Content = Global.rmLookup.GetString("btnadd");
            foreach (Button button in new[] { btnsigningcertificate, btnsigningkey, btnencryptionkey, btndecryptionkey, btnrootcertificates })
            {
                button.Content = Global.rmLookup.GetString("btn_browse");
                button.ToolTip = Global.rmLookup.GetString("tt_" + button.Name);
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { Close(); }
        }

        /// <summary>
        /// Each browse button fills the text box on its row.
        /// </summary>
        private void btnbrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            if (fileDialog.ShowDialog(this) == true)
            {
                TextBox target = sender == btnsigningcertificate ? txtsigningcertificate : sender == btnsigningkey ? txtsigningkey
                    : sender == btnencryptionkey ? txtencryptionkey : sender == btndecryptionkey ? txtdecryptionkey : txtrootcertificate;
                target.Text = Path.GetFullPath(fileDialog.FileName);
                target.BorderBrush = Brushes.Silver;
            }
        }

        /// <summary>
        /// Shows the warning of the first input that is missing, or returns true.
        /// </summary>
        private bool ValidateInputs()
        {
            var inputs = new (Control box, bool missing, string warning)[]
            {
                (txtcryptoname, txtcryptoname.Text.Trim().Length == 0, "Profilename_empty"),
                (txtsigningcertificate, txtsigningcertificate.Text.Length == 0, "Signingcertificate_NotBlank"),
                (txtsigningkey, txtsigningkey.Text.Length == 0, "Signingkey_NotBlank"),
                (txtencryptionkey, txtencryptionkey.Text.Length == 0, "Encryptionkey_NotBlank"),
                (txtdecryptionkey, txtdecryptionkey.Text.Length == 0, "Decryptionkey_NotBlank"),
                (txtrootcertificate, txtrootcertificate.Text.Length == 0, "ERC_NotBlank"),
                (txtpassword, txtpassword.Password.Length == 0 || txtpassword.Password != txtconfirmpassword.Password, "war_Validpassword")
            };
            foreach (var input in inputs)
            {
                if (input.missing)
                {
                    input.box.BorderBrush = Brushes.Red;
                    lblwarning.Content = Global.rmLookup.GetString(input.warning);
                    lblwarning.Visibility = Visibility.Visible;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Drops a typed character that is not allowed in file names or paths, as the Package
        /// page's password box does, so the password can be typed there again.
        /// </summary>
        private void txtpassword_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string invalidString = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            e.Handled = e.Text.IndexOfAny(invalidString.ToCharArray()) >= 0;
        }

        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!ValidateInputs())
                {
                    return;
                }
                string cryptoName = txtcryptoname.Text.Trim();
                string cryptoFolder = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), cryptoName);
                Directory.CreateDirectory(cryptoFolder);
                File.Copy(txtsigningcertificate.Text, Path.Combine(cryptoFolder, Global.AEPPCertificates.AEPPSIGNATURECRTNAME), true);
                File.Copy(txtsigningkey.Text, Path.Combine(cryptoFolder, Global.AEPPCertificates.AEPPSIGNATUREKEYNAME), true);
                File.Copy(txtencryptionkey.Text, Path.Combine(cryptoFolder, Global.AEPPCertificates.AEPPENCRYPTPUBLICKEYNAME), true);
                File.Copy(txtdecryptionkey.Text, Path.Combine(cryptoFolder, Global.AEPPCertificates.AEPPENCRYPTPRIVATEKEYNAME), true);
                File.Copy(txtrootcertificate.Text, Path.Combine(cryptoFolder, Global.AEPPCertificates.AEPPERC), true);
                // A UUID is given only when the password is to be kept in the credential store.
                string uuid = chkstorePassinCredManager.IsChecked == true ? Guid.NewGuid().ToString() : string.Empty;
                if (KDF.SaveEncryptedPackage(cryptoFolder, txtpassword.Password, uuid))
                {
                    strCryptoName = cryptoName;
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            utilityRepository.DisableblureffectonMainwindow();
        }
    }
}
