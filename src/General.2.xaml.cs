using Newtonsoft.Json;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RenteVik.Interface;
using RenteVik.Repository;
using System.Reflection;
using RenteVik.Utilities;
using MaterialDesignThemes.Wpf;

namespace RenteVik
{
    public partial class General : UserControl
    {
        IUtilityRepository utilityRepository;
        public static bool validInputs = true;
        string directoryName = string.Empty;
        DirectoryInfo dataDirInfo;
        DirectoryInfo[] Files;
        string path = string.Empty;
        string selectedProfilePath = string.Empty;
        bool alreadyLoaded = false;
        string json = string.Empty;
        public General()
        {
            this.InitializeComponent();
            path = Assembly.GetEntryAssembly().Location;
            directoryName = Path.GetDirectoryName(path);
            Log.Debug("General page initialized");
            Global.Isgeneralchanged = false;
            utilityRepository = new UtilityRepository();
            Resourcesettings();
        }
        private void SetTaborder()
        {
            txtpackage.TabIndex = 1;
            txtpackage.IsTabStop = true;
            cmb_selectprofile.TabIndex = 2;
            cmb_selectprofile.IsTabStop = true;
        }
        private void Resourcesettings()
        {
            tabitempackage.Header = Global.rmLookup.GetString("tabitempackage");
            lblpackage.Content = Global.rmLookup.GetString("lblpackage");
            txtpackage.ToolTip = Global.rmLookup.GetString("tt_txtpackage");
            lblcryptostore.Content = Global.rmLookup.GetString("lblcryptostore");
            cmb_selectprofile.ToolTip = Global.rmLookup.GetString("tt_cmb_selectprofile");
        }

        
        private void btntoggleGenerateGred_Checked(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void btntoggleGenerateGred_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("Loaded User controls for Package tab.");
            try
            {
                utilityRepository.SelectingsecuredPath();
                dataDirInfo = Utils.GetBaseConfigurationDirectory();
                foreach (Window windows in Application.Current.Windows)
                {
                    if (windows.GetType() == typeof(MainWindow))
                    {
                        (windows as MainWindow).iconGeneral.Kind = PackIconKind.FileDocumentEdit;
                    }
                }
                if (Global.IsListviewselection == false)
                {
                    if (Global.generalloadonfirsttimeOnlistviewselection)
                    {
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                        {
                            ProvisioningData serializedUser = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                            txtpackage.Text = serializedUser.PackageName;
                            selectedProfilePath = serializedUser.BaseProfile;
                        }
                        btntoggleaeeppot.IsChecked = true;
                        Global.generalloadonfirsttimeOnlistviewselection = false;
                    }
                }
                else
                {
                    if (Global.generalloadonfirsttimeOnlistviewselection)
                    {
                        Log.Debug("Loading General page");
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                        {
                            ProvisioningData serializedUser = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                            txtpackage.Text = serializedUser.PackageName;
                            selectedProfilePath = serializedUser.BaseProfile;
                        }
                        btntoggleaeeppot.IsChecked = true;
                        Global.generalloadonfirsttimeOnlistviewselection = false;
                    }
                }
                SetTaborder();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if(Global.Iscreatingnewbaseconfig == false)
                {
                    Log.Debug("Saving configuration");
                    if (Global.IsListviewselection == false)
                    {
                        if (utilityRepository.GetProfilesJSON(Global.rootobjectFilename, ref json))
                        {
                            ProvisioningData serializedUser = JsonConvert.DeserializeObject<ProvisioningData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                            serializedUser.PackageName = txtpackage.Text.Trim();
                            serializedUser.PackageType = (btntoggleaeeppot.IsChecked != true) ? 1 : 0;
                            serializedUser.BaseProfile = (string)cmb_selectprofile.SelectedValue;
                            string serializedUserss = JsonConvert.SerializeObject(serializedUser, Formatting.Indented);
                            File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), serializedUserss);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            finally
            {
                utilityRepository.Checkstepscompleted();
                utilityRepository.Enablesummary();
            }
        }

        private void txtpackage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Global.strPackagename = txtpackage.Text;
                if (txtpackage.Text.Length >= 64)
                {
                    lblpackagenamewarning.Visibility = Visibility.Visible;
                    lblpackagenamewarning.Content = Global.rmLookup.GetString("Packagename_limit");
                }
                else
                {
                    lblpackagenamewarning.Visibility = Visibility.Collapsed;
                }
                Checkinggeneralchanges(txtpackage.Text);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void Checkinggeneralchanges(string text)
        {
            if (text != string.Empty)
            {
                Global.Isgeneralchanged = true;
            }
            else
            {
                Global.Isgeneralchanged = false;
            }
        }

        private void cmb_selectprofile_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Global.cmb_selectprofileLoaded == false)
                {
                    foreach (Window windows in Application.Current.Windows)
                    {
                        if (windows.GetType() == typeof(MainWindow))
                        {
                            (windows as MainWindow).iconGeneral.Kind = PackIconKind.FileDocumentEdit;
                        }
                    }
                    if (Global.IsListviewselection == false)
                    {
                        cmb_selectprofile.Items.Clear();
                        int selectedposition = 0;
                        int loopid = 1;
                        cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
                        Log.Debug("Base configuration folder = " + dataDirInfo.FullName);
                        if (dataDirInfo != null && dataDirInfo.Exists)
                        {
                            Files = dataDirInfo.GetDirectories();
                            foreach (DirectoryInfo subDir in Files)
                            {
                                string FileName = subDir.Name;
                                cmb_selectprofile.Items.Add(FileName);
                                if (string.Equals(selectedProfilePath, FileName))
                                {
                                    selectedposition = loopid; 
                                }
                                loopid++;
                            }

                        }
                        cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
                        cmb_selectprofile.SelectedIndex = selectedposition;
                        Global.cmb_selectprofileLoaded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void Loadconfigurations()
        {
            try
            {
                Log.Debug("Loading base configuration profiles into list box.");
                cmb_selectprofile.Items.Clear();
                cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
                Log.Debug("Base configuration folder = " + dataDirInfo.FullName);
                if (dataDirInfo != null && dataDirInfo.Exists)
                {
                    Files = dataDirInfo.GetDirectories();
                    string LoadedConfigFilename = string.Empty;
                    foreach (DirectoryInfo subDir in Files)
                    {
                        string FileName = subDir.Name;
                        LoadedConfigFilename = LoadedConfigFilename + ", " + FileName;
                        cmb_selectprofile.Items.Add(FileName);
                    }
                    Log.Info("Loaded configurations are " + LoadedConfigFilename);
                }
                cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
                cmb_selectprofile.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void cmb_selectprofile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cmb_selectprofile.SelectedItem != null && cmb_selectprofile.SelectedItem.Equals(Global.CMB_ADDNEWPROFILE))
                {
                    if (alreadyLoaded == false)
                    {
                        Log.Debug("Generating new configuration");
                        Addnewprofile gen = new Addnewprofile();
                        gen.Owner = Window.GetWindow(this);
                        bool? result;

                        foreach (Window windows in Application.Current.Windows)
                        {
                            if (windows.GetType() == typeof(MainWindow))
                            {
                                (windows as MainWindow).outergrid.Effect = new System.Windows.Media.Effects.BlurEffect();
                            }
                        }

                        alreadyLoaded = true; result = gen.ShowDialog();
                        if (result == true)
                        {
                            selectedProfilePath = gen.strPackageName;
                            try
                            {
                                cmb_selectprofile.Items.Clear();
                                int selectedposition = 0;
                                int loopid = 1;
                                cmb_selectprofile.Items.Add(Global.CMB_SELECTPROFILE);
                                Log.Debug("Base configuration folder = " + dataDirInfo.FullName);
                                dataDirInfo.Refresh();
                                if (dataDirInfo != null && dataDirInfo.Exists)
                                {
                                     Files = dataDirInfo.GetDirectories();
                                    foreach (DirectoryInfo subDir in Files)
                                    {
                                        string FileName = subDir.Name;
                                        cmb_selectprofile.Items.Add(FileName);
                                        if (string.Equals(selectedProfilePath, FileName))
                                        {
                                            selectedposition = loopid;
                                        }
                                        loopid++;
                                    }

                                }
                                cmb_selectprofile.Items.Add(Global.CMB_ADDNEWPROFILE);
                                cmb_selectprofile.SelectedIndex = selectedposition;
                                if ((cmb_selectprofile.SelectedItem == (object)Global.CMB_SELECTPROFILE) || (cmb_selectprofile.SelectedItem == (object)Global.CMB_ADDNEWPROFILE))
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
                    
                    
                        bordercombobox.BorderBrush = Brushes.Transparent;
                        lblselectconfigmewarning.Visibility = Visibility.Hidden; 
                    }
                    else
                    {
                        Loadconfigurations();
                        alreadyLoaded = false;
                    }
                }
                else
                {
                    alreadyLoaded = false;
                    if (Files != null)
                    {
                        foreach (DirectoryInfo subDir in Files)
                        {
                            string FileName = subDir.Name;
                            if ((string)cmb_selectprofile.SelectedItem == subDir.Name)
                            {
                                break;
                            }
                        }
                        bordercombobox.BorderBrush = Brushes.Transparent;
                        lblselectconfigmewarning.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            utilityRepository.DisableblureffectonMainwindow();
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void txtpackage_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                var invalidPathChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regex = new Regex(string.Format("[{0}]", Regex.Escape(invalidPathChars)));
                this.txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                e.Handled = regex.IsMatch(e.Text);
                if (e.Handled)
                {
                    this.txtpackage.BorderBrush = System.Windows.Media.Brushes.Red;
                    this.tooltip.IsOpen = true;

                    // close popup after 50 seconds in the UI thread
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith(t => this.tooltip.IsOpen = false,
                        TaskScheduler.FromCurrentSynchronizationContext());

                }
                else
                {
                    this.txtpackage.BorderBrush = Brushes.Silver;
                    this.tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtpackage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                var invalidPathChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                var regex = new Regex(string.Format("[{0}]", Regex.Escape(invalidPathChars)));
                this.txttooltip.Text = Global.rmLookup.GetString("invalidcharacterstext") + Environment.NewLine + Global.rmLookup.GetString("invalidcharacterssymbols");
                e.Handled = regex.IsMatch(this.txtpackage.Text);
                if (e.Handled)
                {
                    this.tooltip.IsOpen = true;
                    // close popup after 50 seconds in the UI thread
                    Task.Delay(TimeSpan.FromSeconds(50)).ContinueWith(t => this.tooltip.IsOpen = false,
                        TaskScheduler.FromCurrentSynchronizationContext());

                }
                else
                {
                    this.tooltip.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtpackage_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.tooltip.IsOpen = false;
        }

    }
}
