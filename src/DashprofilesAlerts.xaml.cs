/*
 * Backs a WPF settings page with three tabs: DASH profiles that move between a disabled (left) and
 * an enabled (right) list, alerts that can be added, edited and deleted, and a Web UI switch. The
 * profile lists and the alert collection live in Global, so this control loads them from JSON
 * files on first load, binds sorted views of them, and writes them back to disk. Profile moves
 * locate the clicked item through its sorted position, then renumber every index with
 * SetprofilesIndex. Alert changes come back through the AddAlerts callback handed to the AddAlerts
 * dialog; each change renumbers, rebinds and saves the alert file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using RenteVik.Interface;
using RenteVik.Repository;
using static RenteVik.Global;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for DashprofilesAlerts.xaml
    /// </summary>
    public partial class DashprofilesAlerts : UserControl
    {

        #region Declarations
        /// <summary>
        /// Index of the alert opened for editing, read from the clicked alert's Index; AddAlerts
        /// uses it to replace that alert at the same position.
        /// </summary>
        public int SelectedIndex { get; private set; }
        private readonly IUtilityRepository utilityRepository;
        /// <summary>
        /// Buffer passed by ref to GetProfilesJSON when the load checks whether the alert file can
        /// be read.
        /// </summary>
        string json = string.Empty;
        /// <summary>
        /// Text and sorted-list position of the profile last picked for a move, shared by both move
        /// handlers.
        /// </summary>
        string currentItemText;
        int currentItemIndex;
        /// <summary>
        /// Set while AddAlerts changes and rebinds Global.Alert, so that any SelectionChanged
        /// raised meanwhile does not open the edit dialog again.
        /// </summary>
        bool isListviewselectionchanged;
        /// <summary>
        /// True after a move to the disabled list was refused for a mandatory profile; keeps the
        /// warning text visible until a later move succeeds.
        /// </summary>
        bool mandatoryprofileSelected = false;
        #endregion
        #region DASHProfilesAlerts-Events
        public DashprofilesAlerts()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            Resourcesettings();
        }

        /// <summary>
        /// Fills tab headers, labels, texts and tooltips with localized strings from the resource
        /// manager in Global.rmLookup.
        /// </summary>
        private void Resourcesettings()
        {
            itemdashprofiles.Header = Global.rmLookup.GetString("header_itemdashprofiles");
            Itemalerts.Header = Global.rmLookup.GetString("header_Itemalerts");
            tabwebui.Header = Global.rmLookup.GetString("header_tabwebui");
            lbldisabledprofiles.Content = Global.rmLookup.GetString("lbldisabledprofiles");
            lblenabledprofiles.Content = Global.rmLookup.GetString("lblenabledprofiles");
            txtmandatoryprofiles.Text = Global.rmLookup.GetString("txtmandatoryprofiles");
            btnaddalerts.Content = Global.rmLookup.GetString("btnaddalerts");
            btnaddalerts.ToolTip = Global.rmLookup.GetString("tt_btnaddalerts");
            lblWebUI.Content = Global.rmLookup.GetString("lblWebUI");
        }

        /// <summary>
        /// Sets the button layout and marks the main window's icon. On the first load only, it also
        /// fills the global profile and alert collections from their files and binds them. The
        /// finally block renumbers profile indexes even when loading fails.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("Loaded user controls for DASH Profiles and Alerts.");
            // Centres the move-right button against the list grid; with a grid 300 high, the top
            // margin is 300 / 2 - 35 = 115.
            moveRight_Button.Margin = new Thickness(15, (leftListbox_Grid.ActualHeight / 2) - 35, 0, 0);
            moveLeft_Button.Margin = new Thickness(15, 25, 0, 0);

            foreach (Window win in Application.Current.Windows)
            {
                if (win.GetType() == typeof(MainWindow))
                {
                    (win as MainWindow).IconDashAlerts.Kind = PackIconKind.Tune;
                }
            }
            try
            {
                // Only one of the two load branches can run. This one runs when
                // IsListviewselection is false; the next one runs when it is true. Each clears the
                // first-load flag at the end, so later loads keep the lists already in memory.
                if (!IsListviewselection && profilealertsloadonfirsttimeOnlistviewselection)
                {
                    if (File.Exists(Path.Combine(pathToFile, availableprofilesFilepath)))
                    {
                        List<DashProfiles> availableProfilesAdded = JsonConvert.DeserializeObject<List<DashProfiles>>(File.ReadAllText(Path.Combine(pathToFile, availableprofilesFilepath)));
                        // A non-empty global list is replaced by a new collection before filling,
                        // so the file contents replace earlier items instead of being appended to
                        // them.
                        if (AvailableprofilesList.Any())
                        {
                            AvailableprofilesList = new ObservableCollection<DashProfiles>();
                        }
                        foreach (DashProfiles item in availableProfilesAdded)
                        {
                            AvailableprofilesList.Add(item);
                        }
                        // The list box shows an OrderBy view sorted by profile name, not the
                        // collection itself. Move handlers must use the same ordering to map
                        // SelectedIndex back to an item.
                        var items = AvailableprofilesList.OrderBy(n => n.profiles);
                        Rightlstbox.ItemsSource = items;
                    }
                    if (File.Exists(Path.Combine(pathToFile, removedprofilesFilepath)))
                    {
                        List<DashProfiles> removedProfilesAdded = JsonConvert.DeserializeObject<List<DashProfiles>>(File.ReadAllText(Path.Combine(pathToFile, removedprofilesFilepath)));
                        if (RemovedprofilesList.Any())
                        {
                            RemovedprofilesList = new ObservableCollection<DashProfiles>();
                        }
                        foreach (DashProfiles item in removedProfilesAdded)
                        {
                            RemovedprofilesList.Add(item);
                        }
                        var items = RemovedprofilesList.OrderBy(n => n.profiles);
                        Leftlstbox.ItemsSource = items;
                    }
                    // When there is no saved disabled-profile file, LoadrightprofileList supplies
                    // the enabled list. This runs even if the enabled-profile file was already
                    // read above.
                    if (!(File.Exists(Path.Combine(pathToFile, removedprofilesFilepath))))
                    {
                        utilityRepository.LoadrightprofileList();
                        var items = AvailableprofilesList.OrderBy(n => n.profiles);
                        Rightlstbox.ItemsSource = items;
                    }
                    Log.Debug("Loading Alerts");
                    // Alerts are read only when the folder named by the FolderName app setting
                    // exists and the alert file exists; otherwise Global.Alert keeps its current
                    // contents.
                    if ((Directory.Exists(Path.Combine(pathToFile, ConfigurationManager.AppSettings.Get("FolderName")))) && (File.Exists(Path.Combine(pathToFile, alertprofilesFilepath))))
                    {
                        List<Alert> alertprofilesFile = JsonConvert.DeserializeObject<List<Alert>>(File.ReadAllText(Path.Combine(pathToFile, alertprofilesFilepath)));
                        if (Global.Alert.Any())
                        {
                            Global.Alert = new ObservableCollection<Alert>();
                        }
                        foreach (Alert line in alertprofilesFile)
                        {
                            Global.Alert.Add(line);
                        }
                    }
                    // Renumbers every alert's Index to its position ("0", "1", ...). Edit and
                    // delete rely on Index matching the position.
                    SetAlertOrder(Global.Alert);

                    // Clearing ItemsSource first makes the ListView rebind; assigning the same
                    // collection instance again would not refresh it.
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.Alert;
                    // If GetProfilesJSON cannot get the alert file, the current alerts, possibly
                    // none, are written to create it.
                    if (!(utilityRepository.GetProfilesJSON(alertFilename, ref json)))
                    {
                        IEnumerable<Alert> alert = Global.Alert.ToArray();
                        string json = JsonConvert.SerializeObject(alert, Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(Path.Combine(pathToFile, alertprofilesFilepath), json);
                    }

                    profilealertsloadonfirsttimeOnlistviewselection = false;
                }
                // Reached only while the first-load flag is still set, which after the branch
                // above means IsListviewselection was true. Loads the same files in the same way.
                if (profilealertsloadonfirsttimeOnlistviewselection)
                {
                    if (File.Exists(Path.Combine(pathToFile, availableprofilesFilepath)))
                    {
                        List<DashProfiles> availableProfilesAdded = JsonConvert.DeserializeObject<List<DashProfiles>>(File.ReadAllText(Path.Combine(pathToFile, availableprofilesFilepath)));
                        if (AvailableprofilesList.Any())
                        {
                            AvailableprofilesList = new ObservableCollection<DashProfiles>();
                        }
                        foreach (DashProfiles item in availableProfilesAdded)
                        {
                            AvailableprofilesList.Add(item);
                        }
                        var items = AvailableprofilesList.OrderBy(n => n.profiles);
                        Rightlstbox.ItemsSource = items;
                    }
                    if (File.Exists(Path.Combine(pathToFile, removedprofilesFilepath)))
                    {
                        List<DashProfiles> removedProfilesAdded = JsonConvert.DeserializeObject<List<DashProfiles>>(File.ReadAllText(Path.Combine(pathToFile, removedprofilesFilepath)));
                        if (RemovedprofilesList.Any())
                        {
                            RemovedprofilesList = new ObservableCollection<DashProfiles>();
                        }
                        foreach (DashProfiles item in removedProfilesAdded)
                        {
                            RemovedprofilesList.Add(item);
                        }
                        var items = RemovedprofilesList.OrderBy(n => n.profiles);
                        Leftlstbox.ItemsSource = items;
                    }
                    if (!(File.Exists(Path.Combine(pathToFile, removedprofilesFilepath))))
                    {
                        utilityRepository.LoadrightprofileList();
                        var items = AvailableprofilesList.OrderBy(n => n.profiles);
                        Rightlstbox.ItemsSource = items;
                    }
                    Log.Debug("Loading Alerts");
                    if ((Directory.Exists(Path.Combine(pathToFile, ConfigurationManager.AppSettings.Get("FolderName")))) && (File.Exists(Path.Combine(pathToFile, alertprofilesFilepath))))
                    {
                        List<Alert> alertprofilesFile = JsonConvert.DeserializeObject<List<Alert>>(File.ReadAllText(Path.Combine(pathToFile, alertprofilesFilepath)));
                        if (Global.Alert.Any())
                        {
                            Global.Alert = new ObservableCollection<Alert>();
                        }
                        foreach (Alert line in alertprofilesFile)
                        {
                            Global.Alert.Add(line);
                        }
                    }
                    SetAlertOrder(Global.Alert);
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.Alert;
                    if (!(utilityRepository.GetProfilesJSON(alertFilename, ref json)))
                    {
                        IEnumerable<Alert> alert = Global.Alert.ToArray();
                        string json = JsonConvert.SerializeObject(alert, Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(Path.Combine(pathToFile, alertprofilesFilepath), json);
                    }
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.Alert;
                    profilealertsloadonfirsttimeOnlistviewselection = false;
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure is logged and stops the load, but the finally block
                // still renumbers the profiles.
                Log.WriteExceptionLog("Exception :" + ex.Message);
                return;
            }
            finally
            {
                SetprofilesIndex();
            }

        }
        /// <summary>
        /// Shows the add-alert button only on the second tab (index 1). Hidden keeps its layout
        /// space on the other tabs.
        /// </summary>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log.Info("Changing tab control to - " + tabcontrol.SelectedItem.ToString());
            if (tabcontrol.SelectedIndex == 1)
            {
                btnaddalerts.Visibility = Visibility.Visible;
            }
            else
            {
                btnaddalerts.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Moves the selected profile from the disabled list to the enabled list. Example: disabled
        /// holds C(index 0), A(1), B(2) and shows A, B, C; picking B gives SelectedIndex 1, left[1]
        /// is B with index 2, B is added to the enabled list, and the disabled list is rebuilt as
        /// A, C.
        /// </summary>
        private void moveRight_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {               
                if (null == Leftlstbox.SelectedValue)
                {
                    return;
                }
                currentItemText = Leftlstbox.SelectedValue.ToString();
                currentItemIndex = Convert.ToInt32(Leftlstbox.SelectedIndex);
                Log.Info("Moving profiles from Disabled to Enabled state. Profile name - " + currentItemText + " Index - " + currentItemIndex.ToString());
                if (RemovedprofilesList != null)
                {
                    // Sorted the same way as the list box, so currentItemIndex points at the
                    // clicked item here.
                    List<DashProfiles> left = RemovedprofilesList.OrderBy(n => n.profiles).ToList();
                    int index = left[currentItemIndex].index;
                    foreach (DashProfiles item in left)
                    {
                        // The item is matched by its index value, which SetprofilesOrder keeps
                        // unique within one list.
                        if (item.index.Equals(index))
                        {
                            item.isSelected = true;
                            AvailableprofilesList.Add(item);
                            // At this point the moved item is still in the old disabled
                            // collection, so this renumbering can give it a disabled-list index.
                            // The later call, after the rebuild, corrects it.
                            SetprofilesIndex();
                            var items = AvailableprofilesList.OrderBy(n => n.profiles);
                            Rightlstbox.ItemsSource = items;
                            // Removing from the list being enumerated is only valid because the
                            // loop breaks right after, before the enumerator moves on.
                            left.RemoveAt(currentItemIndex);
                            RemovedprofilesList = new ObservableCollection<DashProfiles>();
                            List<DashProfiles> tempEBList = RemovedprofilesList.ToList();
                            tempEBList.AddRange(left);
                            // The rebuilt disabled collection keeps name order, so its indexes are
                            // renumbered in alphabetical order.
                            RemovedprofilesList = new ObservableCollection<DashProfiles>(tempEBList);
                            if (RemovedprofilesList.Count != 0)
                            {
                                break;
                            }
                            break;
                        }
                    }
                }

                // Runs after the rebuild, so each profile's index now matches its position in the
                // list it belongs to.
                SetprofilesIndex();
                var RemovedprofilesItems = RemovedprofilesList.OrderBy(n => n.profiles);
                Leftlstbox.ItemsSource = RemovedprofilesItems;
                // Rebinds both list boxes to fresh sorted views.
                ApplyDataBinding();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Sets each profile's index to its position in the collection, not in the sorted view: a
        /// collection of C, A gives C=0, A=1.
        /// </summary>
        public void SetprofilesOrder(ObservableCollection<DashProfiles> data)
        {
            for (int i = 0; i < data.Count; ++i)
            {
                data[i].index = i;
            }
        }

        /// <summary>
        /// Moves the selected enabled profile to the disabled list. Profiles whose name contains
        /// "*" are refused: they stay in place and the mandatory-profile warning is shown.
        /// </summary>
        private void moveLeft_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (null == Rightlstbox.SelectedValue)
                {
                    return;
                }
                currentItemText = Rightlstbox.SelectedValue.ToString();
                currentItemIndex = Convert.ToInt32(Rightlstbox.SelectedIndex);
                Log.Info("Moving profiles from Disabled to Enabled state. Profile name - " + currentItemText + " Index - " + currentItemIndex.ToString());
                if (AvailableprofilesList != null)
                {
                    // Same sorted order as the right list box, so currentItemIndex selects the
                    // clicked profile.
                    List<DashProfiles> right = AvailableprofilesList.OrderBy(n => n.profiles).ToList();
                    int index = right[currentItemIndex].index;
                    foreach (DashProfiles item in right)
                    {
                        if (item.index.Equals(index))
                        {
                            if (item.profiles.Contains("*"))
                            {
                                mandatoryprofileSelected = true;
                                txtmandatoryprofilealert.Visibility = Visibility.Visible;
                                txtmandatoryprofilealert.Text = Global.rmLookup.GetString("war_Mandatoryprofiles");
                                // Stops the search without changing either list; both list boxes
                                // are still rebound below.
                                break;
                            }         
                            else
                            {
                                mandatoryprofileSelected = false;
                                item.isSelected = false;
                                RemovedprofilesList.Add(item);
                                // Removal inside the foreach is followed at once by break, so the
                                // enumerator is never advanced after the change.
                                right.RemoveAt(currentItemIndex);
                                AvailableprofilesList = new ObservableCollection<DashProfiles>();
                                List<DashProfiles> tempEBList = AvailableprofilesList.ToList();
                                tempEBList.AddRange(right);
                                // The enabled collection is rebuilt in name order, and then both
                                // lists are renumbered.
                                AvailableprofilesList = new ObservableCollection<DashProfiles>(tempEBList);
                                SetprofilesIndex();
                                break;
                            }
                        }
                    }
                }


                var params_items = AvailableprofilesList.OrderBy(n => n.profiles);
                Rightlstbox.ItemsSource = params_items;
                var RemovedprofilesItems = RemovedprofilesList.OrderBy(n => n.profiles);
                Leftlstbox.ItemsSource = RemovedprofilesItems;
                ApplyDataBinding();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Renumbers each non-empty list so that indexes stay unique per list; the moves depend on
        /// this to find items.
        /// </summary>
        private void SetprofilesIndex()
        {
            if (AvailableprofilesList.Count > 0)
                SetprofilesOrder(AvailableprofilesList);
            if (RemovedprofilesList.Count > 0)
                SetprofilesOrder(RemovedprofilesList);
        }
        /// <summary>
        /// Sets each ItemsSource to null before assigning a new sorted view, which forces both list
        /// boxes to redraw.
        /// </summary>
        private void ApplyDataBinding()
        {
            Log.Info("Loading data into list for DASH Profiles.");
            try
            {
                Rightlstbox.ItemsSource = null;
                var items = AvailableprofilesList.OrderBy(n => n.profiles);
                Rightlstbox.ItemsSource = items;
                Leftlstbox.ItemsSource = null;
                var RemovedprofilesItems = RemovedprofilesList.OrderBy(n => n.profiles);
                Leftlstbox.ItemsSource = RemovedprofilesItems;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// After the user confirms, deletes the alert whose list position is stored in the clicked
        /// button's Tag. It then renumbers, rebinds and saves the remaining alerts. The summary is
        /// refreshed in every case.
        /// </summary>
        private void btndelete_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Deleting selected alert. Message - " + rmLookup.GetString("war_Delete"));
            try
            {
                if (MessageBox.Show(rmLookup.GetString("war_Delete"), APPNAME, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The Tag is parsed as a position in Global.Alert, so it must hold a valid
                    // integer within the list; otherwise the exception is logged and nothing is
                    // removed.
                    int index = int.Parse(((Button)sender).Tag.ToString());
                    string alertname = Global.Alert[index].Name;
                    Global.Alert.RemoveAt(index);
                    SetAlertOrder(Global.Alert);
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.Alert;
                    // The file is written only when the FolderName folder exists; otherwise the
                    // deletion stays in memory.
                    if (Directory.Exists(Path.Combine(pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                    {
                        List<Alert> _Alert = new List<Alert>();
                        foreach (Alert item in Global.Alert)
                        {
                            _Alert.Add(item);
                        }
                        String json = JsonConvert.SerializeObject(_Alert.ToArray(), Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(Path.Combine(pathToFile, alertprofilesFilepath), json);
                        JsonConvert.DeserializeObject<List<Roles>>(json);
                    }
                    Log.Debug("Deleted alert :" + alertname);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
                return;
            }
            finally
            {
                utilityRepository.Enablesummary();
            }
        }
        /// <summary>
        /// Opens the selected alert in the AddAlerts dialog for editing, pre-filled with its values
        /// and wired to AddAlerts as the callback.
        /// </summary>
        private void listview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped while AddAlerts rebinds the list, so the edit dialog is not opened again
                // by that change.
                if (!isListviewselectionchanged)
                {
                    if (listview.SelectedItems.Count > 0)
                    {
                        Alert selectedalert = (Alert)listview.SelectedItems[0];
                        // Remembered for AddAlerts, which replaces the alert at this index when
                        // the dialog returns in edit mode.
                        SelectedIndex = Convert.ToInt32(selectedalert.Index);
                        foreach (Alert alert in Global.Alert)
                        {
                            if (Convert.ToInt32(alert.Index) == SelectedIndex)
                            {
                                AddAlerts childaddalerts = new AddAlerts(AddAlerts);
                                childaddalerts.Title = Global.rmLookup.GetString("updatealertTitle");
                                childaddalerts.txtalertname.Text = alert.Name;
                                childaddalerts.txturl.Text = alert.DestinationURL;
                                childaddalerts.enablealert.IsChecked = alert.IsEnabled;
                                childaddalerts.btnaddalert.Text = "Save";
                                childaddalerts.Owner = Window.GetWindow(this);
                                utilityRepository.EnableblureffectonMainwindow();
                                // Modal: execution waits here until the dialog closes.
                                childaddalerts.ShowDialog();
                                break;
                            }
                        }
                        // Clearing the selection lets the same alert be clicked again. The
                        // SelectionChanged this raises finds no selected items and does nothing.
                        this.listview.UnselectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Opens the dialog for a new alert, unless the alert file can be read and already holds at
        /// least one alert. With a limit of one, a second alert is refused and the existing one can
        /// only be edited.
        /// </summary>
        private void btnaddalerts_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Adding new alert.");
            try
            {
                String _alerts = string.Empty;
                if ((utilityRepository.GetProfilesJSON(alertFilename, ref _alerts)))
                {
                    if (JsonConvert.DeserializeObject<List<Alert>>(_alerts).Count >= 1)
                    {
                        MessageBox.Show(Global.rmLookup.GetString("AlertMaxCountMsg"), APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                AddAlerts childaddalerts = new AddAlerts(AddAlerts);
                childaddalerts.Title = Global.rmLookup.GetString("addalertTitle");
                childaddalerts.Owner = Window.GetWindow(this);
                utilityRepository.EnableblureffectonMainwindow();
                childaddalerts.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Callback from the AddAlerts dialog. In edit mode it replaces the alert at SelectedIndex
        /// in place; otherwise it appends the alert. It then rebinds the list and saves all alerts
        /// to the alert file.
        /// </summary>
        public void AddAlerts(Alert alert)
        {
            try
            {
                isListviewselectionchanged = true;
                if (alert.Editmode == "Edit")
                {
                    // Finds the alert being edited and removes it by its parsed Index, which
                    // equals its position because SetAlertOrder keeps them in step. The break
                    // prevents further enumeration of the changed collection.
                    foreach (Alert _alert in Global.Alert)
                    {
                        if (Convert.ToInt32(_alert.Index) == SelectedIndex)
                        {
                            Global.Alert.RemoveAt(Convert.ToInt32(_alert.Index));
                            break;
                        }
                    }
                }
                int _Index = -1;
                if (alert.Editmode == "Edit")
                {
                    _Index = SelectedIndex;
                    // Inserting at the same position keeps the alert's place: with alerts 0, 1, 2,
                    // editing 1 removes position 1 and puts the new alert back at 1 with Index
                    // "1".
                    Global.Alert.Insert(SelectedIndex, new Alert(alert.Name, alert.DestinationURL, _Index.ToString(), alert.Editmode, alert.IsEnabled));
                }
                else
                {
                    // A new alert takes the next position as its Index; with three alerts it
                    // becomes "3".
                    _Index = Global.Alert.Count;
                    Global.Alert.Add(new Alert(alert.Name, alert.DestinationURL, _Index.ToString(), alert.Editmode, alert.IsEnabled));
                }
                listview.ItemsSource = null;
                listview.ItemsSource = Global.Alert;
                if (Directory.Exists(Path.Combine(pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                {
                    List<Alert> _Alert = new List<Alert>();
                    foreach (Alert item in Global.Alert)
                    {
                        _Alert.Add(item);
                    }
                    String json = JsonConvert.SerializeObject(_Alert.ToArray(), Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(Path.Combine(pathToFile, alertprofilesFilepath), json);
                    JsonConvert.DeserializeObject<List<Roles>>(json);
                    Log.Debug("Alert added :" + alert.Name);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
                return;
            }
            finally
            {
                // Re-enables edit-on-selection and refreshes the summary, also after a failure.
                isListviewselectionchanged = false;
                utilityRepository.Enablesummary();
            }
        }
        /// <summary>
        /// Sets each alert's Index to its position as a string, which the delete and edit paths
        /// rely on.
        /// </summary>
        public void SetAlertOrder(ObservableCollection<Alert> data)
        {
            for (int i = 0; i < data.Count; ++i)
            {
                data[i].Index = i.ToString();
            }
        }

        /// <summary>
        /// On unload, saves both profile lists to their files, unless a new base configuration is
        /// being created or IsListviewselection is set. It then runs the step check and refreshes
        /// the summary even if saving fails.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((!Global.Iscreatingnewbaseconfig) && (!IsListviewselection))
                {
                    String availableDashProfiles = JsonConvert.SerializeObject(AvailableprofilesList, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(Path.Combine(pathToFile, availableprofilesFilepath), availableDashProfiles);
                    String removedDashProfiles = JsonConvert.SerializeObject(RemovedprofilesList, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(Path.Combine(pathToFile, removedprofilesFilepath), removedDashProfiles);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
                return;
            }
            finally
            {
                utilityRepository.Checkstepscompleted();            
                utilityRepository.Enablesummary();
            }
        }

        /// <summary>
        /// Hides the mandatory-profile warning on a selection change, unless the last move attempt
        /// was refused for a mandatory profile.
        /// </summary>
        private void Rightlstbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mandatoryprofileSelected)
            {
                txtmandatoryprofilealert.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The Web UI switch writes straight into the shared provisioning data; unchecked disables
        /// it and checked enables it.
        /// </summary>
        private void WebUI_ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.provisioningData.EnableWebUI = false;
        }

        private void WebUI_ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            Global.provisioningData.EnableWebUI = true;
        }

        #endregion
    }
}
