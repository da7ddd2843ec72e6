/*
 * Shows the package settings tab, loads and saves its choices, and fills the profile list from the
 * base configuration folder. UserControl_Loaded reads the package JSON once, sets the package name
 * and remembers the saved profile in selectedProfilePath. cmb_selectprofile_Loaded then lists the
 * folder's files and preselects that profile. Picking a profile shows the password row, picking
 * the add-new entry opens a modal Addnewprofile dialog and rebuilds the list, and the key button
 * fills the password from the Windows credential store. On unload the name, toggle state and
 * selected profile are written back to the JSON file, and the Global flags carry state between
 * these handlers and other pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;
using RenteVik;
using System.Text.RegularExpressions;
using MessageBox = System.Windows.MessageBox;
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;


namespace RenteVik
{
    /// <summary>
    /// Interaction logic for General.xaml
    /// </summary>
    public partial class General : System.Windows.Controls.UserControl
    {
        #region Declaration

        /// <summary>
        /// Folder of the application's base directory, worked out once in the constructor.
        /// </summary>
        string directoryName = string.Empty;
        string path = string.Empty;
        /// <summary>
        /// Name of the profile to preselect: the saved BaseProfile from the JSON, or the name
        /// returned by the add-new dialog. It is matched against file names, not full paths.
        /// </summary>
        string selectedProfilePath = string.Empty;
        /// <summary>
        /// Buffer filled by reference by GetProfilesJSON and reused by the load and unload
        /// handlers.
        /// </summary>
        string json = String.Empty;
        private IUtilityRepository utilityRepository;
        /// <summary>
        /// Base configuration folder, set in UserControl_Loaded; the combo box handlers read it to
        /// list profiles.
        /// </summary>
        DirectoryInfo dataDirInfo;
        /// <summary>
        /// Name of the last profile file the user matched in the list; choosing the placeholder or
        /// add-new entry leaves the previous value in place.
        /// </summary>
        public string SelectedProfile = string.Empty;
        /// <summary>
        /// Snapshot of the folder listing taken at the last list rebuild; the selection handler
        /// matches names against it and does nothing while it is null.
        /// </summary>
        FileInfo[] Files;
        /// <summary>
        /// Set while the add-new flow is running so that a second add-new selection reloads the
        /// list instead of opening another dialog.
        /// </summary>
        bool alreadyLoaded;
        #endregion

        #region Constructors and General Methods

        public General()
        {
            // InitializeComponent must run before Resourcesettings, because that method writes to
            // the named controls it creates.
            InitializeComponent();
            path = AppContext.BaseDirectory;
            directoryName = Path.GetDirectoryName(path);
            Log.Debug("General page initialized");
            // Each new instance starts as unchanged; typing a name or picking a profile sets the
            // flag again.
            Global.Isgeneralchanged = false;
            utilityRepository = new UtilityRepository();
            Resourcesettings();
        }
        public static bool validInputs = true;
        /// <summary>
        /// This function. is to set tab order.
        /// </summary>
        private void SetTaborder()
        {
            // Only the package name box and the profile combo box get explicit tab positions; the
            // other controls keep their default order.
            txtpackage.TabIndex = 1;
            txtpackage.IsTabStop = true;
            cmb_selectprofile.TabIndex = 2;
            cmb_selectprofile.IsTabStop = true;
        }
        /// <summary>
        /// This function. is to apply resources on controls.
        /// </summary>
        private void Resourcesettings()
        {
            // Every caption and tooltip comes from the shared resource lookup, so the page follows
            // the loaded language.
            tabitempackage.Header = Global.rmLookup.GetString("tabitempackage");
            lblpackage.Content = Global.rmLookup.GetString("lblpackage");
            txtpackage.ToolTip = Global.rmLookup.GetString("tt_txtpackage");
            lblCryptopassword.Content = Global.rmLookup.GetString("lblCryptopassword");
            lblcryptostore.Content = Global.rmLookup.GetString("lblcryptostore");
            cmb_selectprofile.ToolTip = Global.rmLookup.GetString("tt_cmb_selectprofile");
        }
        /// <summary>
        /// This function. is a eventhandler to .xaml file, We will utilize this function to add event handler programmatically.  
        /// </summary>
        private void btntoggleGenerateGred_Checked(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// This function. is a eventhandler to .xaml file, We will utilize this function to add event handler programmatically.  
        /// </summary>
        private void btntoggleGenerateGred_Unchecked(object sender, RoutedEventArgs e)
        {
            

        }
        #endregion


        #region Events
        /// <summary>
        /// This function. is to runs on every time UserControl loaded and 
        /// loads status controls respectively.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
          Log.Info("Loaded User controls for Package tab.");
            try
            {
                // The secured path is prepared before the base configuration folder is looked up
                // on the next line.
                utilityRepository.SelectingsecuredPath();
                dataDirInfo = Utils.GetBaseConfigurationDirectory();
                //Show the progress icon while the page is loaded
                foreach (Window window in System.Windows.Application.Current.Windows)
                {
                    // The exact type check skips any other open window and finds the main window,
                    // whose General icon shows a progress clock while the page loads.
                    if (window.GetType() == typeof(MainWindow))
                    {
                        (window as MainWindow).iconGeneral.Kind = MaterialDesignThemes.Wpf.PackIconKind.ProgressClock;
                    }

                }
                // Both branches do the same one-time load; they differ only in logging, and
                // generalloadonfirsttimeOnlistviewselection keeps the JSON from being read again
                // on later loads.
                if (Global.IsListviewselection == false)
                {
                    if (Global.generalloadonfirsttimeOnlistviewselection == true)
                    {
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                        {
                            // TypeNameHandling.None makes the JSON deserialize only into
                            // ProvisioningData, ignoring any embedded type names.
                            ProvisioningData provisioningdata = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });
                          
                            // Setting the text raises txtpackage_TextChanged, which updates
                            // Global.strPackagename and Global.Isgeneralchanged.
                            txtpackage.Text = provisioningdata.PackageName;
                            selectedProfilePath = provisioningdata.BaseProfile; 
                            // Checked stands for PackageType 0 when UserControl_Unloaded saves the
                            // file.
                            btntoggleaeeppot.IsChecked = provisioningdata.PackageType == 0;
                        }
                        else
                        {
                            btntoggleaeeppot.IsChecked = true;
                        }
                        Global.generalloadonfirsttimeOnlistviewselection = false;
                     }
                }
                else
                {
                    if (Global.generalloadonfirsttimeOnlistviewselection == true)
                    {
                        Log.Debug("Loading General page");
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                        {
                            ProvisioningData provisioningdata = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });
                            txtpackage.Text = provisioningdata.PackageName;
                            selectedProfilePath = provisioningdata.BaseProfile;
                            btntoggleaeeppot.IsChecked = provisioningdata.PackageType == 0;
                        }
                        else
                        {
                            btntoggleaeeppot.IsChecked = true;
                        }
                        Global.generalloadonfirsttimeOnlistviewselection = false;
                    }
                }
                // Runs on every load, whether or not the JSON was read.
                SetTaborder();
            }
            catch(Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// This function. is to runs on every time close the user control
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is saved while a new base configuration is being created, or in list
                // view selection mode, or when the JSON cannot be read.
                if (Global.Iscreatingnewbaseconfig == false)
                {
                    Log.Debug("Saving configuration");
                    if (!Global.IsListviewselection && utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                    {
                        ProvisioningData provisioningdata = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });
                        provisioningdata.PackageName = txtpackage.Text.Trim();
                        // A checked toggle saves 0; unchecked or null (GetValueOrDefault gives
                        // false) saves 1.
                        provisioningdata.PackageType = !btntoggleaeeppot.IsChecked.GetValueOrDefault() ? 1 : 0;
                        // Items are plain strings, so SelectedValue is the text shown in the list.
                        provisioningdata.BaseProfile = (string)cmb_selectprofile.SelectedValue;
                        string updatejson = JsonConvert.SerializeObject(provisioningdata, Formatting.Indented);
                        // The file is read through rootobjectFilename but written to fixedFilepath
                        // combined with rootobjectFilepath.
                        File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), updatejson);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            finally
            {
                // The finally block makes these two calls run on every unload, even when saving
                // threw or was skipped.
                utilityRepository.Checkstepscompleted();
                utilityRepository.Enablesummary();
            }
          
        }
        #endregion

        #region Package textBox events
        /// <summary>
        /// This function. is to check if package name textbox has any characters. 
        /// If there are any characters in it, setting isgeneral page changed to true.
        /// </summary>
        private void txtpackage_TextChanged(object sender, TextChangedEventArgs e)
        {

             try
            {
                Global.strPackagename = txtpackage.Text;
                // MaxLength is 64 in the markup, so the warning shows just when the box is full:
                // 63 characters hide it, 64 show it.
                if (txtpackage.Text.Length >= 64)
                {
                    lblpackagenamewarning.Visibility = Visibility.Visible;
                    lblpackagenamewarning.Content = Global.rmLookup.GetString("Packagename_limit");
                }
                else
                {
                    lblpackagenamewarning.Visibility = Visibility.Hidden;
                }
                Checkinggeneralchanges(txtpackage.Text);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
         
        }
        /// <summary>
        /// This function. is to check if any changes are made to General page or not.
        /// </summary>
        private void Checkinggeneralchanges(string text)
        {
            // Any non-empty text, even spaces only, counts as a change; clearing the box resets
            // the flag to false.
            if (text != string.Empty)
            {
                Global.Isgeneralchanged = true;
            }
            else
            {
                Global.Isgeneralchanged = false;
            }
        }
        #endregion


        #region combobox select profile events
        /// <summary>
        /// This function. is to Load the loaded configurations from the desired location and populate the dropdown
        /// </summary>
        private void cmb_selectprofile_Loaded(object sender, RoutedEventArgs e)
        {
         try 
	        {
            // Global.cmb_selectprofileLoaded makes the list fill once per process, so later loads
            // keep the existing items and selection.
            if (!Global.cmb_selectprofileLoaded)
            {
                //Show the progress icon while the page is loaded
                foreach (Window window in System.Windows.Application.Current.Windows)
                {
                    if (window.GetType() == typeof(MainWindow))
                    {
                        (window as MainWindow).iconGeneral.Kind = MaterialDesignThemes.Wpf.PackIconKind.ProgressClock;
                    }

                }
                // The list is filled on its first load however the page was reached, by Next or Back
                // or by its navigation item.
                {
                    cmb_selectprofile.Items.Clear();
                    // locator starts at 0 (the placeholder) and i at 1 because the placeholder is
                    // item 0. With files a.json and b.json and a saved profile b.json, the items
                    // become placeholder, a.json, b.json, add-new, and locator ends at 2. With no
                    // match, the placeholder stays selected.
                    int locator=0,i=1;
                    
                    cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
                    Log.Debug("Base configuration folder = " + dataDirInfo?.FullName);
                    if (dataDirInfo != null && dataDirInfo.Exists)
                    {
                        Files = dataDirInfo.GetFiles();
                        foreach (FileInfo file in Files)
                        {
                            string name = file.Name;
                            cmb_selectprofile.Items.Add(name);
                            if (string.Equals(selectedProfilePath, name))
                            {
                                locator = i;
                            }
                            i++;
                        }
                    }
                    // The add-new entry always goes last, after the files, so its index is never
                    // equal to locator.
                    cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
                    // Setting SelectedIndex raises cmb_selectprofile_SelectionChanged, which shows
                    // or hides the password row for the preselected entry.
                    cmb_selectprofile.SelectedIndex = locator;
                    Global.cmb_selectprofileLoaded = true;
               }
            }
	        }
         catch (Exception ex)
         {
                Log.WriteExceptionLog("Exception :" + ex.Message);
         }
        }
        /// <summary>
        /// This function. is to Load the loaded configurations from the desired location and display the dropdown
        /// </summary>
        private void Loadconfigurations()
        {
            try
            {
                Log.Debug("Loading base configuration profiles into list box.");
            // Rebuilds the list with no preselection; the add-new branch of the selection handler
            // calls it to return to the placeholder.
            cmb_selectprofile.Items.Clear();
            
            cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
            Log.Debug("Base configuration folder = " + dataDirInfo?.FullName);
            if (dataDirInfo != null && dataDirInfo.Exists)
            {
                Files = dataDirInfo.GetFiles();
                string loadedconfigs = string.Empty;
                foreach (FileInfo file in Files)
                {
                    string name = file.Name;
                    // Each name is added with a leading separator, so two files log as ", a.json,
                    // b.json".
                    loadedconfigs = loadedconfigs + ", " + name;


                    cmb_selectprofile.Items.Add(name);
                }
                Log.Info("Loaded configurations are " +loadedconfigs);
            }
            cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
            // Choosing index 0 raises SelectionChanged again, which goes to the non-add-new branch
            // and hides the password row.
            cmb_selectprofile.SelectedIndex = 0;
            }
	        
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
         
        
        }
        /// <summary>
        /// This function. is to Check any changes are made to combobox selection  
        /// </summary>
        private void cmb_selectprofile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
		     {   
                 // Handles the add-new entry apart from real profiles; a null selection, as after
                 // Items.Clear, goes to the else branch.
                 if (cmb_selectprofile.SelectedItem != null && (cmb_selectprofile.SelectedItem).Equals(Global.CMB_ADDNEWPROFILE))
            {
                if (!alreadyLoaded)
                {
                    Log.Debug("Generating new configuration");
                    // The owner is set before ShowDialog so the dialog stays tied to the window
                    // that hosts this page.
                    Addnewprofile addnewprofile = new Addnewprofile();

                    addnewprofile.Owner = Window.GetWindow(this);
                    foreach (Window window in System.Windows.Application.Current.Windows)
                    {
                        if (window.GetType() == typeof(MainWindow))
                        {
                            (window as MainWindow).outergrid.Effect = new System.Windows.Media.Effects.BlurEffect();
                        }
                    }
                    // Set before the dialog opens, because the list rebuild below raises this
                    // handler again from inside this call.
                    alreadyLoaded = true;
                    // The password row is hidden and cleared before the dialog, so it stays hidden
                    // if the dialog is cancelled.
                    txtpassword.Password = string.Empty;
                    lblCryptopassword.Visibility = Visibility.Hidden;
                    txtpassword.Visibility = Visibility.Hidden;
                    btnwindowskey.Visibility = Visibility.Hidden;
                    lblpasswordwarning.Visibility = Visibility.Hidden;
                    btneye_password_image.Visibility  = Visibility.Hidden;

                    if (addnewprofile.ShowDialog() == true)
                    {
                        // The dialog returns the new profile's name, which the rebuild below
                        // preselects the same way cmb_selectprofile_Loaded does.
                        selectedProfilePath = addnewprofile.strCryptoName;
                        try
                        {
                            // Clearing the items and setting SelectedIndex each raise this handler
                            // again, which resets alreadyLoaded and updates the password row for
                            // the new selection.
                            cmb_selectprofile.Items.Clear();
                            int locator = 0, i = 1;
                            
                            cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
                            Log.Debug("Base configuration folder = " + dataDirInfo?.FullName);
                            // Refresh re-reads the folder's cached attributes, such as Exists,
                            // before the check below.
                            dataDirInfo?.Refresh();
                            if (dataDirInfo != null && dataDirInfo.Exists)
                            {
                                Files = dataDirInfo.GetFiles();
                                foreach (FileInfo file in Files)
                                {
                                    string name = file.Name;
                                    cmb_selectprofile.Items.Add(name);
                                    if (string.Equals(selectedProfilePath, name))
                                    {
                                        locator = i;

                                    }
                                    i++;
                                }
                            }
                           
                            cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
                             cmb_selectprofile.SelectedIndex = locator;
                            // A real profile counts as a change to the page; the placeholder or
                            // add-new entry does not.
                            if (cmb_selectprofile.SelectedItem == Global.CMB_SELECTPROFILE || cmb_selectprofile.SelectedItem == Global.CMB_ADDNEWPROFILE)
                            {
                                Global.Isgeneralchanged = false; 
                            }
                            else
                            {
                                Global.Isgeneralchanged = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WriteExceptionLog("Exception :" + ex.Message);
                        }

                    }
                    // Removes the missing-configuration highlight and warning whether or not the
                    // dialog was confirmed.
                    bordercombobox.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    lblselectconfigmewarning.Visibility = Visibility.Hidden ;
                    txtpassword.Password = string.Empty;

                }
                else
                {
                    // With the flag already set, the list is rebuilt with the placeholder selected
                    // instead of opening another dialog.
                    Loadconfigurations();
                    alreadyLoaded = false;
                }
            }
          
            else
            {
                // Any selection other than add-new ends the add-new flow, so the next add-new
                // choice opens the dialog again.
                alreadyLoaded = false;
                if (Files != null)
                {
                    foreach (FileInfo file in Files)
                    {
                        // Compares the shown text with the file names from the last listing and
                        // keeps the first match in SelectedProfile.
                        if ((string)cmb_selectprofile.SelectedItem == file.Name)
                        {
                            SelectedProfile = file.Name;
                            break;
                        }
                    }
                    bordercombobox.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    lblselectconfigmewarning.Visibility = Visibility.Hidden;
                    // A new selection always starts with an empty password, so a password entered
                    // for one profile is never kept for another.
                    txtpassword.Password = string.Empty;

                    // Any entry other than the placeholder, including a null selection, shows the
                    // password label, box, warning and key button.
                    if ((string)cmb_selectprofile.SelectedItem != Global.CMB_SELECTPROFILE)
                    {
                        lblCryptopassword.Visibility = Visibility.Visible;
                        txtpassword.Visibility = Visibility.Visible;
                        lblpasswordwarning.Visibility = Visibility.Visible;
                        btnwindowskey.Visibility = Visibility.Visible;
                        // The password was emptied just above, so this leaves the eye button
                        // hidden; txtpassword_PasswordChanged shows it once text is typed or
                        // retrieved.
                        if (txtpassword.Password.Length > 0)
                        {
                            btneye_password_image.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            btneye_password_image.Visibility = Visibility.Hidden;
                        }
                        
                    }
                    else
                    {
                        lblCryptopassword.Visibility = Visibility.Hidden;
                        txtpassword.Visibility = Visibility.Hidden;
                        btnwindowskey.Visibility = Visibility.Hidden;
                        lblpasswordwarning.Visibility = Visibility.Hidden;
                        btneye_password_image.Visibility = Visibility.Hidden;
                    }

                }
            }
        	}
         catch (Exception ex)
         {
                Log.WriteExceptionLog("Exception :" + ex.Message);
         } 
             // Runs after every selection change, whichever branch ran and even after a logged
             // exception, so it also follows the modal dialog returning.
             utilityRepository.DisableblureffectonMainwindow();
        }
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion



        #region Textbox events
        /// <summary>
        ///  This function. is to check for invalid characters in textbox input 
        /// </summary>
        private void txtpackage_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                // Builds one character class from every character not allowed in file names or
                // paths; Regex.Escape stops them from acting as regex syntax.
                string invalidString = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regex = new Regex(string.Format("[{0}]", Regex.Escape(invalidString)));
                
                txttooltip.Text= Global.rmLookup.GetString("invalidcharacterstext")+Environment.NewLine+Global.rmLookup.GetString("invalidcharacterssymbols");
                // e.Text is only the newly typed text, so this blocks the keystroke before it
                // reaches the box.
                if (regex.IsMatch(e.Text))
                {

                    e.Handled = true;
                    // The PasswordBox uses this handler too, but the border and popup always act
                    // on txtpackage.
                    txtpackage.BorderBrush = System.Windows.Media.Brushes.Red;
                    tooltip.IsOpen = true;
                    // The popup closes after 50 seconds; the continuation runs on the UI context
                    // because it changes a WPF control.
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith((t => { return tooltip.IsOpen = false; }), TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    e.Handled = false;
                    txtpackage.BorderBrush = System.Windows.Media.Brushes.Silver;
                    tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// This function. is to check for invalid characters while user tries to copy paste invalid text  
        /// </summary>
        private void txtpackage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                string invalidString = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regex = new Regex(string.Format("[{0}]", Regex.Escape(invalidString)));

                txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                // Checks the whole current text rather than the pressed key, so text that already
                // holds invalid characters blocks further keys and reopens the popup.
                if (regex.IsMatch(txtpackage.Text))
                {

                    e.Handled = true;
                    tooltip.IsOpen = true;
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith((t => { return tooltip.IsOpen = false; }), TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    e.Handled = false;
                    tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Refuses a paste whose text holds characters that are invalid in file names or paths.
        /// </summary>
        private void txtpackage_Pasting(object sender, System.Windows.DataObjectPastingEventArgs e)
        {
            string invalidString = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            if (e.SourceDataObject.GetData(System.Windows.DataFormats.UnicodeText) is string text && text.IndexOfAny(invalidString.ToCharArray()) >= 0)
            {
                e.CancelCommand();
                txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                tooltip.IsOpen = true;
            }
        }
        /// <summary>
        /// This function. is to close the invalid character tooltip if cursor leaves the textbox control region 
        /// </summary>
        private void txtpackage_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving either input box with the mouse closes the warning popup before its
            // 50-second timer runs out.
            tooltip.IsOpen = false;
        }
        #endregion

        private void btnwindowskey_Click(object sender, RoutedEventArgs e)
        {
            string password = string.Empty;
            // The credential is looked up by the selected profile name together with the current
            // Windows user name.
            KDF.WINDOWS_CREDENTIALS_RETURN_VALUES returnStatus = KDF.GetPasswordFromWindowsCredStore((string)cmb_selectprofile.SelectedItem, Environment.UserName, out password);

            // Each known status sets the label colour, its message and the password; any other
            // status leaves them as they are, but the label is still made visible.
            if (returnStatus == KDF.WINDOWS_CREDENTIALS_RETURN_VALUES.SUCCESS)
            {
                lblpasswordwarning.Foreground = System.Windows.Media.Brushes.Green;
                lblpasswordwarning.Content = Global.rmLookup.GetString("WCM_Password_Retrieved");
                // Setting Password raises txtpassword_PasswordChanged, which shows the eye button
                // when the retrieved password is not empty.
                txtpassword.Password = password;
            }
            else if (returnStatus == KDF.WINDOWS_CREDENTIALS_RETURN_VALUES.UUID_NOT_FOUND_IN_PACKAGE)
            {
                lblpasswordwarning.Foreground = System.Windows.Media.Brushes.Yellow;
                lblpasswordwarning.Content = Global.rmLookup.GetString("WCM_Password_NotSaved");
                txtpassword.Password = string.Empty;
            }
            else if (returnStatus == KDF.WINDOWS_CREDENTIALS_RETURN_VALUES.PASSWORD_NOT_AVAILABLE_IN_STORE)
            {
                lblpasswordwarning.Foreground = System.Windows.Media.Brushes.Red;
                lblpasswordwarning.Content = Global.rmLookup.GetString("WCM_Failed_Retrieval");
                txtpassword.Password = string.Empty;
            }
            else if (returnStatus == KDF.WINDOWS_CREDENTIALS_RETURN_VALUES.USERNAME_MISMATCH)
            {
                lblpasswordwarning.Foreground = System.Windows.Media.Brushes.Red;
                lblpasswordwarning.Content = Global.rmLookup.GetString("WCM_Username_Mismatch");
                txtpassword.Password = string.Empty;
            }
            lblpasswordwarning.Visibility = Visibility.Visible;
        }

        //SP password box event handlers:

        private void btneye_password_image_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the button also hides the password, so it is not left showing when the mouse
            // is released elsewhere.
            Hidepassword_SP();
        }

        /// <summary>
        /// The password shows only while the mouse button is held down, and each release hides it
        /// again.
        /// </summary>
        private void btneye_password_image_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Showpassword_SP();
        }

        private void btneye_password_image_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Hidepassword_SP();
        }
        private void Showpassword_SP()
        {
            txtVisibleServicePasswordbox.Visibility = Visibility.Visible;
            txtpassword.Visibility = Visibility.Hidden;
            // The text is copied once at press time; the read-only box does not follow later
            // edits.
            txtVisibleServicePasswordbox.Text = txtpassword.Password;

        }
        private void Hidepassword_SP()
        {
            txtVisibleServicePasswordbox.Visibility = Visibility.Hidden;
            txtpassword.Visibility = Visibility.Visible;
            // Focus goes back to the PasswordBox so typing can go on after the button is released.
            txtpassword.Focus();
        }
        private void Showimage()
        {
            try
            {
                // The eye button shows only when there is a password to reveal; an empty box hides
                // it.
                if (txtpassword.Password.Length > 0)
                {
                    btneye_password_image.Visibility = Visibility.Visible;
                }
                else
                {
                    btneye_password_image.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            
        }

        private void txtpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Showimage();
        }
    }
}
