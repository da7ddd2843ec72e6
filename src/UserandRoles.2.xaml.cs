using RenteVik.Interface;
using RenteVik.Repository;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for UserandRoles.xaml
    /// </summary>
    public partial class UserandRoles : UserControl
    {
        bool isListviewselectionchanged = false;
        int SelectedIndex;
        private IUtilityRepository utilityRepository;
        public UserandRoles()
        {
            InitializeComponent();
            
            try
            {
               
                 var status = Enum.GetValues(typeof(roleTypes))
                    .Cast<roleTypes>()
                    .Select(t => new Roletype
                    {
                        Id = (int)t,
                        Name = t.ToString()
                    });
                Global.Role = new ObservableCollection<Role>();
                foreach (var roltype in status)
                {
                    if (!roltype.Name.Equals("SelectRoles"))
                    {
                        roltype.Name = roltype.Name.Replace('_', '-');
                        {
                            if (roltype.Name == "Administrator")
                            {
                                Global.Role.Add(new Role(roltype.Name, true, "", roltype.Id.ToString(), "Edit", "Admin"));
                            }
                            else
                            {
                                Global.Role.Add(new Role(roltype.Name, false, "", roltype.Id.ToString(), "Edit", "NonAdmin"));
                            }

                        }
                    }
                }
                Log.Debug("User and roles page initialized");
                utilityRepository = new UtilityRepository();
                Resourcesettings();
                var roleprofiles = JsonConvert.SerializeObject(Global.Role.ToArray(), Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), roleprofiles);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void Resourcesettings()
        {
            tabitemuser.Header = Global.rmLookup.GetString("tabitemuser");
            tabitemroles.Header = Global.rmLookup.GetString("tabitemroles");
            btnadduser.Content = Global.rmLookup.GetString("btnadduser");
            btnadduser.ToolTip = Global.rmLookup.GetString("tt_btnadduser");

        }

        /// <summary>
        /// Add user or role depending on the visiblity of the buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                if (btnadduser.IsVisible)
                {
                    if (Global.User.Count() >= 5)
                    {
                        MessageBox.Show("You can add upto " + 5.ToString() + " users only", Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    AddUser adduser = new AddUser(AddUser);
                    adduser.Owner = Window.GetWindow(this);
                    adduser.Title = Global.rmLookup.GetString("Title_newuser");
                    utilityRepository.EnableblureffectonMainwindow();
                    adduser.ShowDialog();
                    return;
                }
                AddRole addRole = new AddRole(AddRole);
                addRole.Owner = Window.GetWindow(this);
                utilityRepository.EnableblureffectonMainwindow();
                addRole.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Add user to list when add button is clicked in AddUserWindow
        /// </summary>
        /// <param name="user"></param>
        public void AddUser(User user)
        {
            try
            {
                isListviewselectionchanged = true;
                if (user.Editmode == "Edit")
                {
                    var selectduser = Global.User.ToList();
                    foreach (var SELECTEDUSER in selectduser)
                    {
                        if (Convert.ToInt32(SELECTEDUSER.Index) == SelectedIndex)
                        {
                            Global.User.RemoveAt(Convert.ToInt32(SELECTEDUSER.Index));
                            break;
                        }
                    }
                }


                Global.User.Add(user);
                SetUserOrder(Global.User);
                listview.ItemsSource = null;
                listview.ItemsSource = Global.User;

                List<User> Users = new List<User>();
                foreach (var us in Global.User)
                {
                    Users.Add(us);
                }
                var userprofiles = JsonConvert.SerializeObject(Users.ToArray(), Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(Path.Combine(Global.pathToFile, Global.userprofilesFilepath), userprofiles);
                JsonConvert.DeserializeObject<List<User>>(userprofiles);

                Log.Debug("User added :" + user.Username);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            finally
            {
                isListviewselectionchanged = false;
                utilityRepository.Enablesummary();
            }
        }

        public void AddRole(Role role)
        {
            try
            {
                isListviewselectionchanged = true;
                if (role.Editmode == "Edit")
                {
                    var selectedrole = Global.Role.ToList();
                    foreach (var SELECTEDROLE in selectedrole)
                    {
                        if (Convert.ToInt32(SELECTEDROLE.Index) == SelectedIndex)
                        {
                            Global.Role.RemoveAt(Convert.ToInt32(SELECTEDROLE.Index));
                            break;
                        }
                    }
                }

                Global.Role.Add(role);
                SetRoleOrder(Global.Role);
                rolelistview.ItemsSource = null;
                rolelistview.ItemsSource = Global.Role;

                if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                {
                    List<Role> roles = new List<Role>();
                    foreach (var us in Global.Role)
                    {
                        roles.Add(us);
                    }
                    var roleprofiles = JsonConvert.SerializeObject(roles.ToArray(), Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), roleprofiles);
                    Log.Debug("Role added :" + role.Rolename);
                }
            }
            catch (Exception)
            {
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
            utilityRepository.Checkstepscompleted();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (Window item in Application.Current.Windows)
            {
                if (item.GetType() == typeof(MainWindow))
                {
                    (item as MainWindow).iconUserandroles.Kind = PackIconKind.AccountWarning;
                }
            }
            try
            {
                Log.Debug("Loading user and roles");
                Global.User = new ObservableCollection<User>();
                Global.Role = new ObservableCollection<Role>();
                if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))) && File.Exists(Path.Combine(Global.pathToFile, Global.userprofilesFilepath)))
                {
                    var userdetails = JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(Path.Combine(Global.pathToFile, Global.userprofilesFilepath)));
                    foreach (var user in userdetails)
                    {
                        Global.User.Add(user);
                    }
                }
                SetUserOrder(Global.User);
                listview.ItemsSource = null;
                listview.ItemsSource = Global.User;

                if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                {
                    var roledetails = JsonConvert.DeserializeObject<List<Role>>(File.ReadAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath)));
                        foreach (var role in roledetails)
                    {
                        Global.Role.Add(role);
                    }
                }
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
                var result = MessageBox.Show(Global.rmLookup.GetString("war_Delete"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (result == MessageBoxResult.OK)
                {
                    int index = int.Parse(((Button)sender).Tag.ToString());
                    string user = Global.User[index].Username;
                    Global.User.RemoveAt(index);
                    SetUserOrder(Global.User);
                    listview.ItemsSource = null;
                    listview.ItemsSource = Global.User;
                    if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))) && File.Exists(Path.Combine(Global.pathToFile, Global.userprofilesFilepath)))
                    {
                        List<User> Users = new List<User>();
                        foreach (var us in Global.User)
                        {
                            Users.Add(us);
                        }
                        var userprofiles = JsonConvert.SerializeObject(Users.ToArray(), Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.pathToFile, Global.userprofilesFilepath), userprofiles);
                        JsonConvert.DeserializeObject<List<User>>(userprofiles);
                    }

                    Log.Debug("Deleted user :" + user);
                }
                utilityRepository.Enablesummary();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        public void SetUserOrder(ObservableCollection<User> data)
        {
            int i = 0;
            while (i < data.Count)
            {
                data[i].Index = i.ToString();
                i++;
            }
        }

        public void SetRoleOrder(ObservableCollection<Role> data)
        {
            int i = 0;
            while (i < data.Count)
            {
                data[i].Index = i.ToString();
                i++;
            }
        }

        private void btndeleterole_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var result = MessageBox.Show(Global.rmLookup.GetString("war_Delete"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (result == MessageBoxResult.OK)
                {
                    int index = int.Parse(((Button)sender).Tag.ToString());
                    string selectedrole = Global.Role[index].Rolename;
                    Global.Role.RemoveAt(index);
                    SetRoleOrder(Global.Role);
                    rolelistview.ItemsSource = null;
                    rolelistview.ItemsSource = Global.Role;

                    if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                    {
                        List<Role> roles = new List<Role>();
                        foreach (var us in Global.Role)
                        {
                            roles.Add(us);
                        }
                        var roleprofiles = JsonConvert.SerializeObject(roles.ToArray(), Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(Path.Combine(Global.pathToFile, Global.roleprofilesFilepath), roleprofiles);
                        JsonConvert.DeserializeObject<List<Roles>>(roleprofiles);
                    }
                    Log.Debug("Deleted role :" + selectedrole);
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabcontrol.SelectedIndex == 0)
            {
                btnaddrole.Visibility = System.Windows.Visibility.Hidden;
                btnadduser.Visibility = System.Windows.Visibility.Visible;
            }
            else if (tabcontrol.SelectedIndex == 1)
            {
                btnaddrole.Visibility = System.Windows.Visibility.Visible;
                btnadduser.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void listview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isListviewselectionchanged)
            {
                if (listview.SelectedItems.Count > 0)
                {
                    var selectedItem = (User)listview.SelectedItems[0];
                    SelectedIndex = Convert.ToInt32(selectedItem.Index);
                    foreach (User SelecteUser in Global.User)
                    {
                        if (Convert.ToInt32(SelecteUser.Index) == SelectedIndex)
                        {
                            AddUser addeditusers = new AddUser(AddUser);
                            addeditusers.Owner = Window.GetWindow(this);
                            addeditusers.txtusername.Text = SelecteUser.Username;
                            addeditusers.txtpassword.Password = SelecteUser.Password;
                            addeditusers.cmbroles.Text = SelecteUser.Role;
                            addeditusers.sid = SelecteUser.SID;
                            addeditusers.txtuserpn.Text = SelecteUser.UserPN;
                            addeditusers.txtServicePassword.Password = SelecteUser.ServicePWD;
                            addeditusers.domainname = SelecteUser.Domainname;
                            addeditusers.activedirectoryUserchecked = SelecteUser.EnableDomainuser;
                            var status1 = Enum.GetValues(typeof(roleTypes))
                            .Cast<roleTypes>()
                            .Select(t => new Roletype
                            {
                                Id = (int)t,
                                Name = t.ToString()
                            });
                            int k = 0;
                            string selectrole = SelecteUser.Role;
                            foreach (var rolety in status1)
                            {
                                if (rolety.Name.Contains("_"))
                                {
                                    rolety.Name = rolety.Name.Replace('_', '-');
                                }
                                if (rolety.Name.Equals("Standard"))
                                {
                                    rolety.Name = "Standard";
                                }
                                if (rolety.Name.Equals("SelectRoles"))
                                {
                                    rolety.Name = "Select Roles";
                                }

                                int status = selectrole.CompareTo(rolety.Name);
                                if (status == 0)
                                {
                                    break;
                                }
                                else
                                {
                                    k = k + 1;

                                }
                            }
                            addeditusers.cmbroleIndex = k;
                            addeditusers.enableuser.IsChecked = SelecteUser.Enable;
                            addeditusers.Title = Global.rmLookup.GetString("Title_Edituser");
                            addeditusers.btnadd.Text = "Save";
                            addeditusers.Owner = Window.GetWindow(this);
                            utilityRepository.EnableblureffectonMainwindow();
                            addeditusers.ShowDialog();
                            break;
                        }

                    }
                }
                listview.UnselectAll();

            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void rolelistview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!isListviewselectionchanged)
                {
                    if (rolelistview.SelectedItems.Count > 0)
                    {
                        var selectedItem = (Role)rolelistview.SelectedItems[0];
                        SelectedIndex = Convert.ToInt32(selectedItem.Index);
                        foreach (Role SelecteRole in Global.Role)
                        {
                            if (Convert.ToInt32(SelecteRole.Index) == SelectedIndex)
                            {
                                AddRole addrole = new AddRole(AddRole);
                                addrole.txtrolename.Text = SelecteRole.Rolename;
                                addrole.btnaddrole.Text = "Save";
                                addrole.SID = SelecteRole.SID;
                                addrole.roleName = SelecteRole.Rolename;
                                addrole.Title = Global.rmLookup.GetString("Title_Editrole");
                                addrole.Owner = Window.GetWindow(this);
                                utilityRepository.EnableblureffectonMainwindow();
                                addrole.ShowDialog();
                                break;
                            }
                        }
                    }
                    rolelistview.UnselectAll();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
    }
}
