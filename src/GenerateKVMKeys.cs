/*
 * Lets the user set the KVM SSH key pair stored in the root provisioning settings. The user can
 * either generate a new RSA pair with a bundled ssh-keygen, or browse for an existing public and
 * private key file. A toggle switches between the generate grid and the browse grid, and it clears
 * the browse inputs once the window has loaded. Both paths read the root settings JSON through the
 * utility repository, overwrite the two key paths under ports, and write the whole object back
 * indented. The window closes afterwards, and closing removes the blur on the main window.
 */
namespace RenteVik
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    using RenteVik.Interface;
    using RenteVik.Repository;
    using RenteVik.Utilities;

    using Microsoft.Win32;
    using Newtonsoft.Json;

    /// <summary>
    /// Interaction logic for GenerateKVMKeys.xaml
    /// </summary>
    public partial class GenerateKVMKeys : Window
    {
        /// <summary>
        /// Set only by btnadd_Click, after the browsed paths were written to the root settings. It
        /// is public so the opener can read it after the dialog closes.
        /// </summary>
        public bool isGenerated = false;
        /// <summary>
        /// Set only by GenerateKVMSesssionKeys, after the generated key paths were written. That
        /// method runs on a worker task, so this is assigned off the UI thread.
        /// </summary>
        public bool isAdded = false;
        /// <summary>
        /// Becomes true in Window_Loaded only after the toggle is checked, so the Checked event
        /// raised by that first check skips Clearcontrols.
        /// </summary>
        public bool isWindowloaded = false;
        /// <summary>
        /// Used both to read the root settings JSON and, on closing, to remove the blur from the
        /// main window.
        /// </summary>
        private IUtilityRepository utilityRepository;
        public GenerateKVMKeys()
        {
            this.InitializeComponent();
            this.utilityRepository = new UtilityRepository();
            // PreviewKeyDown tunnels from the window down, so Escape closes the dialog even when a
            // child control has focus.
            this.PreviewKeyDown += this.HandleEsc;
            // Must follow InitializeComponent, because the named controls it fills only exist
            // after that call.
            this.Resourcesettings();
        }

        /// <summary>
        /// Fills labels, tooltips, button captions and the title from the resource lookup. Both
        /// browse buttons share the "btn_browse" caption key.
        /// </summary>
        private void Resourcesettings()
        {
            this.lblgeneratekvmkeys.Content = Global.rmLookup.GetString("lblgeneratekvmkeys");
            this.txtgeneratekvmkeys.Text = Global.rmLookup.GetString("txtgeneratekvmkeys");
            this.btngeneratekvmkeys.ToolTip = Global.rmLookup.GetString("tt_btngeneratekvmkeys");
            this.lblpublicsshkey.Content = Global.rmLookup.GetString("lblpublicsshkey");
            this.txtpublicsshkey.ToolTip = Global.rmLookup.GetString("tt_txtpublicsshkey");
            this.btnpublicsshkey.ToolTip = Global.rmLookup.GetString("tt_btnpublicsshkey");
            this.btnpublicsshkey.Content = Global.rmLookup.GetString("btn_browse");
            this.lblprivatesshkey.Content= Global.rmLookup.GetString("lblprivatesshkey");
            this.txtprivatesshkey.ToolTip = Global.rmLookup.GetString("tt_txtprivatesshkey");
            this.btnprivatesshkey.ToolTip = Global.rmLookup.GetString("tt_btnprivatesshkey");
            this.btnprivatesshkey.Content = Global.rmLookup.GetString("btn_browse");
            this.btnadd.Content = Global.rmLookup.GetString("btnadd");
            this.btnadd.ToolTip = Global.rmLookup.GetString("tt_btnaddcert");
            this.Title = Global.rmLookup.GetString("Title_kvmkey");
        }

        /// <summary>
        /// Generate mode: after load it empties the browse inputs, so that a later switch back to
        /// browse mode starts blank.
        /// </summary>
        private void ToggleGeneratekvmkeys_Checked(object sender, RoutedEventArgs e)
        {
            if(this.isWindowloaded)
            {
                this.Clearcontrols();
            }
            
            this.generatekvmkeys_Grid.Visibility = Visibility.Visible;
            this.browse_Grid.Visibility = Visibility.Collapsed;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if(e.Key==Key.Escape)
            {
                this.Close();
            } 
        }

        /// <summary>
        /// Browse mode. Any failure while switching grids is only logged, and the grids may then be
        /// left as they were.
        /// </summary>
        private void ToggleGeneratekvmkeys_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.isWindowloaded)
                {
                    this.Clearcontrols();
                }
               
                this.generatekvmkeys_Grid.Visibility = Visibility.Collapsed;
                this.browse_Grid.Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Creates a fresh key pair and records its paths in the root settings. On any failure it
        /// only logs, and isAdded stays false.
        /// </summary>
        public void GenerateKVMSesssionKeys()
        {
            Log.Info("Generating KVM session keys");
            try
            {
                // ssh-keygen is expected in a "sshkeygen" folder beside the entry assembly.
                string location = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "sshkeygen");
                string keyFileFolder = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), "TempKeyPath", "KVMSSHKeys");
                // The folder is deleted recursively and recreated, so every run starts empty and
                // no earlier key pair remains in it.
                if (Directory.Exists(keyFileFolder))
                {
                    Directory.Delete(keyFileFolder, true);
                }

                Directory.CreateDirectory(keyFileFolder);
                string filename = Path.Combine(keyFileFolder, "SSHKey");

                List<Tuple<string, string>> commands = new List<Tuple<string, string>>();

                commands.Add(new Tuple<string, string>(Path.Combine(location, "ssh-keygen"), "-b 2048 -t rsa -f \"" + filename + "\" -C kvm -q -N \"\""));
                // The list holds one command, but the loop marks failure if any command in it
                // reports false.
                bool isSucess = true;
                Log.GrantFullAccess(location);
                
                foreach (Tuple<string, string> command in commands)
                {
                    if (!Utils.RunCommands(location, command.Item1, command.Item2))
                    {
                        isSucess = false;
                    }
                }

                if (isSucess)
                {
                    string jsonString = string.Empty;
                    // If the settings cannot be read, nothing is written, yet the caller still
                    // closes the window.
                    if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonString))
                    {
                        // TypeNameHandling.None makes the deserializer ignore any $type hints in
                        // the JSON.
                        ProvisioningData myDeserializedClass = JsonConvert.DeserializeObject<ProvisioningData>(jsonString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                        myDeserializedClass.ports.KVMSSHPrivateKey = filename;
                        myDeserializedClass.ports.KVMSSHPublicKey = filename+".pub";
                        string converted_MyDeserializedClass_toJSON = JsonConvert.SerializeObject(myDeserializedClass, Formatting.Indented);
                        // Replaces the whole settings file with the updated object, so every other
                        // setting is written back as it was read.
                        File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), converted_MyDeserializedClass_toJSON);
                        this.isAdded = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged. The click handler closes the window anyway.
                Log.WriteExceptionLog("Exception :" + e.Message);
            }
        }

        /// <summary>
        /// async void, because it is an event handler. The inputs are blurred and disabled and the
        /// busy icon is shown before the work starts.
        /// </summary>
        private async void btngeneratekvmkeys_Click(object sender, RoutedEventArgs e)
        {
            this.gridinputs.Effect = new BlurEffect();
            this.gridinputs.IsEnabled = false;
            this.busyicon.Visibility = Visibility.Visible;
            // Generation runs on the thread pool, so the UI thread stays free to show the busy
            // icon while ssh-keygen runs.
            await Task.Factory.StartNew(() => { this.GenerateKVMSesssionKeys(); });
            // Closes whether or not generation succeeded. The caller tells the outcome from
            // isAdded.
            this.Close();
        }

        /// <summary>
        /// Resets only the browse-grid inputs: both paths, both warnings, and both borders back to
        /// silver.
        /// </summary>
        private void Clearcontrols()
        {
            this.txtpublicsshkey.Text = string.Empty;
            this.txtprivatesshkey.Text = string.Empty;
            this.lblpublicsshkeywarning.Visibility = Visibility.Collapsed;
            this.lblprivatesshkeywarning.Visibility = Visibility.Collapsed;
            this.txtpublicsshkey.BorderBrush = Brushes.Silver;
            this.txtprivatesshkey.BorderBrush = Brushes.Silver;
        }
        /// <summary>
        /// Checks run in order and only the first failure is reported. For example, if both boxes
        /// are empty, only the public key warning shows. If an exception occurs, the value reached
        /// so far is returned.
        /// </summary>
        private bool ValidateInputs()
        {
            Log.Info("Validating KVM session key inputs.");
            bool isValidated = true;

            try
            {
               
                // Earlier red borders and warning texts are reset first, so a corrected field no
                // longer shows an old error.
                txtpublicsshkey.BorderBrush = Brushes.Silver;
                txtprivatesshkey.BorderBrush = Brushes.Silver;
                lblpublicsshkeywarning.Content = String.Empty;
                lblprivatesshkeywarning.Content = String.Empty;
                if (txtpublicsshkey.Text.Equals(string.Empty))
                {
                    lblpublicsshkeywarning.Visibility = Visibility.Visible;
                    lblpublicsshkeywarning.Content = Global.rmLookup.GetString("war_validkvmpubfile");
                    txtpublicsshkey.BorderBrush = Brushes.Red;
                    isValidated = false;

                }
                else if (txtprivatesshkey.Text.Equals(string.Empty))
                {
                    lblprivatesshkeywarning.Visibility = Visibility.Visible;
                    lblprivatesshkeywarning.Content = Global.rmLookup.GetString("war_validkvmprivatefile");
                    txtprivatesshkey.BorderBrush = Brushes.Red;
                    isValidated = false;

                }
                else if (txtprivatesshkey.Text.Equals(txtpublicsshkey.Text))
                {
                    lblprivatesshkeywarning.Visibility = Visibility.Visible;
                    lblprivatesshkeywarning.Content = Global.rmLookup.GetString("war_samekvmkeys");
                    txtprivatesshkey.BorderBrush = Brushes.Red;
                    isValidated = false;
                }
            }
            catch (Exception e)
            {
                Log.WriteExceptionLog("Exception :" + e.Message);
            }
            return isValidated;
        }
        /// <summary>
        /// Fills the public key box from a file dialog limited to *.pub.
        /// </summary>
        private void btnpublicsshkey_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                OpenFileDialog chooseFile = new OpenFileDialog();
                chooseFile.Reset();
                chooseFile.Filter = "Pub files (*.pub)|*.pub";
                // The dialog's result is ignored. On cancel FileName stays empty, so the else
                // branch clears the box.
                chooseFile.ShowDialog();
                if (!chooseFile.FileName.Equals(String.Empty))
                {
                    // The dialog lets a name outside the filter be typed, so the extension is
                    // checked again without regard to case. For example, "key.PUB" is accepted.
                    if (Path.GetExtension(chooseFile.FileName).ToLower() == ".pub")
                    {
                        txtpublicsshkey.Text = Path.GetFullPath(chooseFile.FileName);
                        txtpublicsshkey.BorderBrush = Brushes.Silver;
                        lblpublicsshkeywarning.Content = String.Empty;
                    }
                    else
                    {
                        lblpublicsshkeywarning.Content = Global.rmLookup.GetString("war_validkvmpubfile");
                        txtpublicsshkey.Text = string.Empty;
                        txtpublicsshkey.Focus();
                        txtpublicsshkey.BorderBrush = Brushes.Red;
                        return;
                    }
                    
                }
                else
                {
                    txtpublicsshkey.Text = String.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// The private key may have any extension. Its only rule, in ValidateInputs, is that it
        /// differs from the public key path.
        /// </summary>
        private void btnprivatesshkey_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                OpenFileDialog chooseFile = new OpenFileDialog();
                chooseFile.Reset();
                chooseFile.Filter = "Any (*.*)|*.*";
                chooseFile.ShowDialog();
                if (!chooseFile.FileName.Equals(String.Empty))
                {
                  
                    txtprivatesshkey.Text = Path.GetFullPath(chooseFile.FileName);
                    txtprivatesshkey.BorderBrush = Brushes.Silver;
                    lblprivatesshkeywarning.Content = String.Empty;


                }
                else
                {
                    txtprivatesshkey.Text = String.Empty;


                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// If validation fails the window stays open with the warnings shown. Otherwise it closes
        /// even when the settings could not be read.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            if (this.ValidateInputs())
            {
                String jsonString = String.Empty;
                if (this.utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref jsonString))
                {
                    ProvisioningData myDeserializedClass = JsonConvert.DeserializeObject<ProvisioningData>(jsonString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                    // Stores the paths as chosen. The files are neither copied nor read here.
                    myDeserializedClass.ports.KVMSSHPrivateKey = this.txtprivatesshkey.Text;
                    myDeserializedClass.ports.KVMSSHPublicKey = this.txtpublicsshkey.Text;
                    string converted_MyDeserializedClass_toJSON = JsonConvert.SerializeObject(myDeserializedClass, Formatting.Indented);
                    File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), converted_MyDeserializedClass_toJSON);
                    isGenerated = true;
                }
                this.Close();
            }
        }


        /// <summary>
        /// Checking the toggle here shows the generate grid at start. The flag is set afterwards so
        /// that this first check does not clear anything.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ToggleGeneratekvmkeys.IsChecked = true;
            this.isWindowloaded = true;
        }

        /// <summary>
        /// Runs on every close path, including Escape, so the main window's blur is always removed.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.utilityRepository.DisableblureffectonMainwindow();
        }


    }
}
