/*
 * Drives a two-tab settings page: one tab lists authentication entries from the shared
 * Global.provisioningData.dashAuthentications, the other lists roles from the shared Global.Role,
 * which are mirrored to a JSON file under Global.pathToFile. The constructor rebuilds Global.Role
 * from the roleTypes enum and writes that file when there is none yet. Loaded then reloads the roles from the file
 * when the configured folder exists, renumbers them and binds both lists. Adds, edits and deletes
 * change the global collections in place, keep each entry's Index equal to its list position
 * (1-based for authentications, 0-based strings for roles) and rebind ItemsSource through null so
 * the view rebuilds from the same collection instance. Role changes are also written back to the
 * file.
 */
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using RenteVik.Repository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenteVik.Utilities;
using static RenteVik.DASHAuthentication;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for UserandRoles.xaml
    /// </summary>
    public partial class UserandRoles : UserControl
    {
        /// <summary>
        /// Set only while AddRole rebinds rolelistview, so the SelectionChanged events raised by
        /// resetting ItemsSource do not reopen an edit dialog; both selection handlers check it
        /// first.
        /// </summary>
        private Boolean isListviewselectionchanged = false;
        /// <summary>
        /// Index of the role last picked in rolelistview, parsed to int; AddRole in edit mode uses
        /// it to find the entry to replace.
        /// </summary>
        private int SelectedIndex;
        private RenteVik.Interface.IUtilityRepository utilityRepository;
        public UserandRoles()
        {
            InitializeComponent();
            try
            {
                // Pairs every roleTypes member's numeric value (Id) with its member name (Name);
                // the sequence is lazy and is evaluated by the foreach below.
                IEnumerable<Roletype> roletype = Enum.GetValues(typeof(roleTypes)).Cast<roleTypes>().Select(t => new Roletype
                {
                    Id = (int)t,
                    Name = t.ToString()
                });
                // A new collection replaces whatever Global.Role held, so roles from an earlier
                // page instance are dropped until Loaded reads the file again.
                Global.Role = new ObservableCollection<Role>();
                foreach (Roletype test in roletype)
                {
                    // SelectRoles is skipped, and underscores become hyphens, so a member named
                    // Read_Only would be listed as Read-Only.
                    if (!test.Name.Equals("SelectRoles"))
                    {
                        test.Name = test.Name.Replace('_', '-');
                        // The comparison runs after the replace, so it matches only while the
                        // Administrator member name has no underscore; the two Add calls differ
                        // only in the boolean and the last argument.
                        if (test.Name == roleTypes.Administrator.ToString())
                        {
                            Global.Role.Add(new Role(test.Name, true, "", Convert.ToString(test.Id), "Edit", "Admin"));
                        }
                        else
                        {
                            Global.Role.Add(new Role(test.Name, false, "", Convert.ToString(test.Id), "Edit", "NonAdmin"));
                        }
                    }
                }
                Log.Debug("User and roles page initialized");
                utilityRepository = new UtilityRepository();
                Resourcesettings();

                #region Role

                // Writes the enum defaults as the role file when there is none yet, with no folder
                // check first; a failure is logged by the catch below and leaves Global.Role
                // populated in memory.
                string json = JsonConvert.SerializeObject(Global.Role.ToArray(), Formatting.Indented);
                if (!File.Exists(System.IO.Path.Combine(Global.pathToFile, Global.roleprofilesFilepath)))
                {
                    File.WriteAllText(System.IO.Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), json);
                }

                #endregion Role
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Reads captions from Global.rmLookup, so it must run after InitializeComponent has
        /// created the named controls.
        /// </summary>
        private void Resourcesettings()
        {
            tabitemuser.Header = Global.rmLookup.GetString("tabitemuser");
            tabitemroles.Header = Global.rmLookup.GetString("tabitemroles");
            btnadduser.Content = Global.rmLookup.GetString("btnadduser");
            btnaddrole.Content = Global.rmLookup.GetString("btnaddrole");
            btnadduser.ToolTip = Global.rmLookup.GetString("tt_btnadduser");
        }

        private void AddUser_Click(object sender, RoutedEventArgs e)
        {
            // Per-kind limits are five Digest entries, one Active Directory entry and one
            // certificate entry.
            int DigestUserCount = Utils.GetDashDigestUserCount();
            int ADUserCount = Utils.GetADUserCount();
            int CertAuthUserCount = Utils.GetCertAuthUserCount();

            bool isDigestUsersMax = DigestUserCount >= Global.USERS_COUNT;
            bool isADUsersMax = ADUserCount >= 1;
            bool isCertAuthUsersMax = CertAuthUserCount >= 1;            

            // The dialog is refused only when all three kinds are full; otherwise the first kind
            // with room is chosen in the order Digest, ADDomain, DASHCertificate, so five Digest
            // and zero AD entries gives ADDomain.
            if (isDigestUsersMax && isADUsersMax && isCertAuthUsersMax)
            {
                MessageBox.Show("Maximum number of Authentication schemes reached. No more Authentication schemes can be added.\n" +
                                $"({Global.USERS_COUNT} Digest, 1 Active Directory, 1 Certificate-based)",
                                Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            AuthenticationTypes authenticationTypes;
            authenticationTypes = !isDigestUsersMax ? AuthenticationTypes.Digest : !isADUsersMax ? AuthenticationTypes.ADDomain : AuthenticationTypes.DASHCertificate;

            // A fresh entry goes to the dialog with index -1; its fields are read back only if the
            // dialog returns true, and nothing is added on cancel.
            DASHAuthentication dASHAuthentication = new ();

            var addUser = new AddUser(dASHAuthentication, -1, authenticationTypes);
            addUser.Owner = Window.GetWindow(this);
            addUser.Title = Global.rmLookup.GetString("Title_newuser");
            // Blur is switched on before the modal dialog and switched off after it whatever the
            // result.
            utilityRepository.EnableblureffectonMainwindow();
            if (addUser.ShowDialog() == true)
            {
                Global.USER_ADDED = true;
                // Username and Role are derived per kind for the list columns; the Digest role is
                // the raw roleTypes name, so underscores are kept here even though Global.Role
                // shows them as hyphens.
                if (dASHAuthentication.AuthenticationType == AuthenticationTypes.Digest)
                {
                    dASHAuthentication.Username = dASHAuthentication.digestUser.DASHUsername;
                    dASHAuthentication.Role = ((roleTypes)dASHAuthentication.digestUser.RoleID).ToString();
                }
                else if (dASHAuthentication.AuthenticationType == AuthenticationTypes.ADDomain)
                {
                    dASHAuthentication.Username = dASHAuthentication.adDetails.UserPN;
                    dASHAuthentication.Role = "Active Directory user";                    
                }
                else if (dASHAuthentication.AuthenticationType == AuthenticationTypes.DASHCertificate)
                {
                    dASHAuthentication.Username = dASHAuthentication.dashCSR.ADCS_ServerName;
                    dASHAuthentication.Role = "Dash Certificate";
                }
                // Index is the 1-based list position: with two entries the new one gets 3, and
                // btndelete_Click relies on Index - 1 being its position.
                dASHAuthentication.Index = Global.provisioningData.dashAuthentications.Count + 1;

                Global.provisioningData.dashAuthentications.Add(dASHAuthentication);
                listview.ItemsSource = null;
                listview.ItemsSource = Global.provisioningData.dashAuthentications;
            }
            utilityRepository.DisableblureffectonMainwindow();
        }

        /// <summary>
        /// Callback handed to the AddRole dialog. In edit mode it removes the old entry and appends
        /// the new one, so an edited role moves to the end; for example, editing index 1 of roles 0
        /// to 3 leaves it at index 3 after SetRoleOrder.
        /// </summary>
        public void AddRole(Role role)
        {
            try
            {
                isListviewselectionchanged = true;
                if (role.Editmode == "Edit")
                {
                    foreach (var item in Global.Role)
                    {
                        // Index can be used as the RemoveAt position because SetRoleOrder keeps it
                        // equal to the position; the break is required because the next MoveNext
                        // on a modified ObservableCollection throws.
                        if (Convert.ToInt32(item.Index) == SelectedIndex)
                        {
                            Global.Role.RemoveAt(Convert.ToInt32(item.Index));
                            break;
                        }
                    }
                }
                Global.Role.Add(role);
                SetRoleOrder(Global.Role);
                rolelistview.ItemsSource = null;
                rolelistview.ItemsSource = Global.Role;
                // The file is rewritten only when the folder named by the FolderName app setting
                // exists; otherwise the change lives only in memory.
                if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                {
                    var jsonlist = new List<Role>();
                    foreach (var item in Global.Role)
                    {
                        jsonlist.Add(item);
                    }                   
                    {
                        string json = JsonConvert.SerializeObject(jsonlist.ToArray(), Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), json);
                        Log.Debug("Role added :" + role.Rolename);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, not rethrown; the finally block resets the flag and
                // refreshes the summary on both paths.
                Log.WriteExceptionLog("Exception :" + ex.Message);
                isListviewselectionchanged = false;
                utilityRepository.Enablesummary();
            }
            finally
            {
                isListviewselectionchanged = false;
                utilityRepository.Enablesummary();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the page triggers the step-completion check in the repository.
            utilityRepository.Checkstepscompleted();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every open MainWindow gets its user-and-roles icon switched to AccountArrowRight.
            foreach (Window window in Application.Current.Windows)
            {

                if (window.GetType() == typeof(MainWindow))
                {
                    (window as MainWindow).iconUserandroles.Kind = PackIconKind.AccountArrowRight;
                }
            }
            try
            {
                Log.Debug("Loading user and roles");

                listview.ItemsSource = null;
                listview.ItemsSource = Global.provisioningData.dashAuthentications;
                if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                {
                    // Clear runs before the read, so if the file is missing or unreadable the
                    // catch logs it and Global.Role stays empty.
                    Global.Role.Clear();
                    List<Role> roles_list = JsonConvert.DeserializeObject<List<Role>>(File.ReadAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath)));
                    foreach (var item in roles_list)
                    {
                        Global.Role.Add(item);
                    }
                }
                // Runs whether or not the folder existed, so Index values match positions before
                // binding.
                SetRoleOrder(Global.Role);
                rolelistview.ItemsSource = null;
                rolelistview.ItemsSource = Global.Role;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog(ex.Message);
            }

        }

        private void btndelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Global.rmLookup.GetString("war_Delete"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                {
                    // The delete button's Tag is bound to the whole entry; its 1-based Index minus
                    // one is its list position.
                    int index = ((DASHAuthentication)((Button)sender).Tag).Index;
                    Global.provisioningData.dashAuthentications.RemoveAt(index - 1);
                    
                    // Renumbers from 1 so positions stay consistent: deleting Index 2 of four
                    // leaves entries numbered 1, 2, 3.
                    int i = 1;
                    foreach (DASHAuthentication authentication in Global.provisioningData.dashAuthentications)
                    {
                        authentication.Index = i++;
                    }
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.provisioningData.dashAuthentications;
                }
                // Runs on cancel as well as after a delete.
                utilityRepository.Enablesummary();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Writes each zero-based position as a string Index, for example "0", "1", "2" for three
        /// roles; edit, delete and selection all rely on Index equalling position.
        /// </summary>
        public void SetRoleOrder(ObservableCollection<Role> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                data[i].Index = i.ToString();
            }
        }

        private void btndeleterole_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Global.rmLookup.GetString("war_Delete"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                {
                    // Tag is bound to the role's Index string, used directly as the position
                    // thanks to SetRoleOrder.
                    int index = int.Parse(((Button)sender).Tag.ToString());
                    string RoleName = Global.Role[index].Rolename;
                    Global.Role.RemoveAt(index);
                    SetRoleOrder(Global.Role);
                    rolelistview.ItemsSource = null;
                    rolelistview.ItemsSource = Global.Role;
                    if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                    {
                        var jsonlist = new List<Role>();
                        foreach (var item in Global.Role)
                        {
                            jsonlist.Add(item);
                        }
                        string json = JsonConvert.SerializeObject(jsonlist.ToArray(), Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), json);
                        List<Roles> roles_data = JsonConvert.DeserializeObject<List<Roles>>(json);
                    }
                    Log.Debug("Deleted role :" + RoleName);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Tab 0 shows only the add-user button, tab 1 only the add-role button, which is shown
        /// disabled.
        /// </summary>
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabcontrol.SelectedIndex == 0)
            {
                btnaddrole.Visibility = Visibility.Hidden;
                btnadduser.Visibility = Visibility.Visible;
            }
            else if (tabcontrol.SelectedIndex == 1)
            {
                btnaddrole.Visibility = Visibility.Visible;
                btnaddrole.IsEnabled = false;
                btnadduser.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Opens the edit dialog for a single selected entry, passing the entry, its list position
        /// and AuthenticationTypes.Digest; on success Username and Role are recomputed as in
        /// AddUser_Click, and Index is left unchanged.
        /// </summary>
        private void listview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isListviewselectionchanged)
            {
                if (listview.SelectedItems.Count == 1)
                {
                    var selected = (DASHAuthentication)listview.SelectedItems[0];
                    var addUser = new AddUser(selected, listview.SelectedIndex, AuthenticationTypes.Digest);
                    addUser.Owner = Window.GetWindow(this);
                    utilityRepository.EnableblureffectonMainwindow();
                    if (addUser.ShowDialog() == true)
                    {
                        if (selected.AuthenticationType == AuthenticationTypes.Digest)
                        {
                            selected.Username = selected.digestUser.DASHUsername;
                            selected.Role = ((roleTypes)selected.digestUser.RoleID).ToString();
                        }
                        else if (selected.AuthenticationType == AuthenticationTypes.ADDomain)
                        {
                            selected.Username = selected.adDetails.UserPN;
                            selected.Role = "Active Directory user";
                        }
                        else if (selected.AuthenticationType == AuthenticationTypes.DASHCertificate)
                        {
                            selected.Username = selected.dashCSR.ADCS_ServerName;
                            selected.Role = "Dash Certificate";
                        }
                        listview.ItemsSource = null;
                        listview.ItemsSource = Global.provisioningData.dashAuthentications;
                    }
                    // Clearing the selection lets the same row be clicked again; the
                    // SelectionChanged raised by it has no selected items and is ignored by the
                    // count check.
                    listview.UnselectAll();
                }
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Opens the role dialog pre-filled with the selected role's name and SID, with the Save
        /// label and the AddRole method as its callback.
        /// </summary>
        private void rolelistview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!isListviewselectionchanged)
                {
                    if (rolelistview.SelectedItems.Count > 0)
                    {
                        var selected = (Role)rolelistview.SelectedItems[0];
                        // Stored so that AddRole can locate this role if the dialog saves it in
                        // edit mode.
                        SelectedIndex = Convert.ToInt32(selected.Index);
                        // Because Index equals position, this loop finds the selected role itself.
                        foreach (var item in Global.Role)
                        {
                            if (Convert.ToInt32(item.Index) == SelectedIndex)
                            {
                                var addrole = new AddRole(AddRole);
                                addrole.txtrolename.Text = item.Rolename;
                                addrole.btnaddrole.Text = "Save";
                                addrole.SID = item.SID;
                                addrole.roleName = item.Rolename;
                                addrole.Title = Global.rmLookup.GetString("Title_Editrole");
                                addrole.Owner = Window.GetWindow(this);
                                utilityRepository.EnableblureffectonMainwindow();
                                addrole.ShowDialog();
                                break;
                            }
                        }
                        // Deselecting here raises SelectionChanged again with nothing selected,
                        // which the count check ignores.
                        rolelistview.UnselectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

    }
}
