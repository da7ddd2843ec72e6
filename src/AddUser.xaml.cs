/*
 * Collects one remote-management login and writes it back into the DASHAuthentication object
 * passed to the constructor, setting DialogResult to true only after the fields of the chosen
 * login type pass validation. Two toggles pick one of three stacked input grids: certificate
 * enrolment wins over the directory account, and the digest user is the fallback when neither is
 * checked. The toggle handlers scan Global.provisioningData.dashAuthentications and the Utils
 * counts, skipping this entry's own SelectedIndex, and flip a toggle back when a per-type limit is
 * already reached. The handlers act only after Window_Loaded sets windowLoaded, and stored values
 * are applied later in Window_ContentRendered, so restoring a saved type runs the same limit
 * checks and grid switches as a click. Text, password and toggle handlers also keep
 * isinputsChanged current through CheckingChanges.
 */
using RenteVik.Interface;
using RenteVik.Repository;
using RenteVik.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static RenteVik.Utilities.Utils;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddUser.xaml
    /// </summary>
    public partial class AddUser : Window
    {
        /// <summary>
        /// Set by CheckingChanges to true when the form holds entered data or values that differ
        /// from the empty starting form.
        /// </summary>
        private bool isinputsChanged = false;
        /// <summary>
        /// Stays false until Window_Loaded runs, so the toggle and enable handlers ignore any state
        /// changes raised before the window has loaded.
        /// </summary>
        bool windowLoaded = false;
        /// <summary>
        /// Used when the window closes, to call DisableblureffectonMainwindow.
        /// </summary>
        private readonly IUtilityRepository utilityRepository;
        /// <summary>
        /// Entry being added or edited; adduser_Click sets its AuthenticationType and replaces the
        /// detail object for that type.
        /// </summary>
        DASHAuthentication dashAuth;
        /// <summary>
        /// Position of this entry in Global.provisioningData.dashAuthentications, which the
        /// duplicate and limit scans skip so the entry never conflicts with itself. An index
        /// outside the list, such as -1, means every existing entry is compared.
        /// </summary>
        int SelectedIndex;
        /// <summary>
        /// Consulted only when dashAuth.AuthenticationType is None, to choose which grid a new
        /// entry starts on.
        /// </summary>
        DASHAuthentication.AuthenticationTypes defaultAuthType;

        /// <summary>
        /// Sets the tab order for the digest grid and the Add button only; fields in the directory
        /// and certificate grids keep the order in which they are declared.
        /// </summary>
        private void SetTaborder()
        {
            txtusername.TabIndex = 1;
            txtusername.IsTabStop = true;
            txtpassword.TabIndex = 2;
            txtpassword.IsTabStop = true;
            btneyeimage.TabIndex = 3;
            btneyeimage.IsTabStop = true;
            cmbroles.TabIndex = 4;
            cmbroles.IsTabStop = true;
            adduser.TabIndex = 5;
            adduser.IsTabStop = true;
        }

        /// <summary>
        /// InitializeComponent must run before SetTaborder and Resourcesettings because both touch
        /// the named controls it creates.
        /// </summary>
        public AddUser(DASHAuthentication dashAuth, int index, DASHAuthentication.AuthenticationTypes defaultType = DASHAuthentication.AuthenticationTypes.Digest)
        {
            this.dashAuth = dashAuth;
            this.SelectedIndex = index;
            this.defaultAuthType = defaultType;
            InitializeComponent();
            // PreviewKeyDown tunnels from the window down to the focused control, so Escape
            // reaches HandleEsc before any text box or combo box can consume it.
            this.PreviewKeyDown += HandleEsc;
            utilityRepository = new UtilityRepository();
            SetTaborder();
            Resourcesettings();
        }

        /// <summary>
        /// Closes without setting DialogResult, so the entry counts as not accepted, the same as
        /// any close other than through adduser_Click.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Fills captions and tooltips from Global.rmLookup by resource key. The section headings
        /// lblDigestDetails and lblADDetails and the three role-template captions keep the text set
        /// in the markup.
        /// </summary>
        private void Resourcesettings()
        {
            Title = Global.rmLookup.GetString("Title_adduser");
            lblusername.Content = Global.rmLookup.GetString("lblusername");
            txtusername.ToolTip = Global.rmLookup.GetString("tt_txtusername");
            lbluserpn.Content = Global.rmLookup.GetString("lblUserPrincipalName");
            txtuserpn.ToolTip = Global.rmLookup.GetString("lblUserPrincipalName");
            lblServicePassword.Content = Global.rmLookup.GetString("lblServicePwd");
            txtServicePassword.ToolTip = Global.rmLookup.GetString("lblServicePwd");
            txtpassword.ToolTip = Global.rmLookup.GetString("tt_txtpassword");
            lblpasswordaddusername.Content = Global.rmLookup.GetString("lblpasswordaddusername");
            lblroles.Content = Global.rmLookup.GetString("lblroles");
            cmbroles.ToolTip = Global.rmLookup.GetString("tt_cmbroles");
            enableuser.ToolTip = Global.rmLookup.GetString("tt_enableuser");
            txtenableuser.Text = Global.rmLookup.GetString("txtenableuser");
            btnadd.Text = Global.rmLookup.GetString("btnadd");
            btnadd.ToolTip = Global.rmLookup.GetString("tt_btnadduser");
            txtactivedirectoryuser.Text = Global.rmLookup.GetString("txtactivedirectoryuser");
            lblusid.Content = Global.rmLookup.GetString("sid");
            lbldomainname.Content = Global.rmLookup.GetString("lbldomainname");
            txtdomainname.ToolTip = Global.rmLookup.GetString("tt_txtdomainname");
            txtsid.ToolTip = Global.rmLookup.GetString("tt_txtsid");
            txtcertbasedauth.Text = Global.rmLookup.GetString("txtcertbasedauth");
            txtcertbasedauth.ToolTip = Global.rmLookup.GetString("tt_txtcertbasedauth");
            lbladcsname.Text = Global.rmLookup.GetString("lbladcsname");
            lblrenewperiod.Text = Global.rmLookup.GetString("lblrenewperiod");
            lbladcstemplatename.Text = Global.rmLookup.GetString("lbladcstemplatename");
            lblcacertname.Text = Global.rmLookup.GetString("lblcacertname");
            lblADCSDetails.Content = Global.rmLookup.GetString("lblADCSDetailsGroupTxt");
            lblConsoleTemplates.Content = Global.rmLookup.GetString("lblConsoleTemplatesGroupText");
        }

        /// <summary>
        /// Called from Window_ContentRendered, after windowLoaded is true, so every IsChecked
        /// assignment below raises the toggle handlers with their limit checks and grid switches.
        /// </summary>
        private void LoadingPreviousValues()
        {
            Log.Info("Loading existing values of DASH Authentication.");
            if (dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
            {
                // Both toggles start unchecked, so setting them to false raises no Unchecked
                // event; the grids are therefore set directly in this branch.
                certBasedAuth.IsChecked = false;
                activedirectoryuser.IsChecked = false;
                activedirectoryuser.Visibility = Visibility.Visible;
                txtactivedirectoryuser.Visibility = Visibility.Visible;
                grdDigestAuth.Visibility = Visibility.Visible;
                grdactiveDirectory.Visibility = Visibility.Hidden;
                grdcertbasedAuth.Visibility = Visibility.Hidden;
                txtusername.Text = dashAuth.digestUser.DASHUsername;
                txtpassword.Password = dashAuth.digestUser.Password;
                // RoleID is used directly as the combo index, which matches how adduser_Click
                // stores it. The items already exist because the combo box's Loaded event runs
                // before ContentRendered.
                cmbroles.SelectedIndex = dashAuth.digestUser.RoleID;
                // EnableUser is stored as 1 or 0; any value other than 1 leaves the toggle
                // unchecked.
                enableuser.IsChecked = dashAuth.digestUser.EnableUser == 1 ? true : false;
            }
            else if (dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain)
            {
                certBasedAuth.IsChecked = false;
                activedirectoryuser.Visibility = Visibility.Visible;
                txtactivedirectoryuser.Visibility = Visibility.Visible;
                // Raises activedirectoryuser_Checked, which shows the directory grid, or warns and
                // unchecks the toggle when another entry is already a directory account.
                activedirectoryuser.IsChecked = true;
                txtuserpn.Text = dashAuth.adDetails.UserPN;
                txtServicePassword.Password = dashAuth.adDetails.ServicePwd;
                txtdomainname.Text = dashAuth.adDetails.Domainname;
                txtsid.Text = dashAuth.adDetails.SID;
            }
            else if (dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.DASHCertificate)
            {
                // Raises certBasedAuth_Checked, which shows the certificate grid and makes the
                // window taller, or warns and reverts when another certificate entry exists.
                certBasedAuth.IsChecked = true;
                txtadcsname.Text = dashAuth.dashCSR.ADCS_ServerName;
                txtadcstemplatename.Text = dashAuth.dashCSR.TemplateName;
                txtcacertname.Text = dashAuth.dashCSR.CACertificatename;
                // RenewDays is an int, so this text always passes the digit-only filter that
                // applies to typed input.
                txtrenewperiod.Text = dashAuth.dashCSR.RenewDays.ToString();

                txtConsoleAdminTempName.Text = dashAuth.dashCSR.TMPL_Names.TemplateName_AdminRole;
                txtConsoleStdTempName.Text = dashAuth.dashCSR.TMPL_Names.TemplateName_StdRole;
                txtConsoleROTempName.Text = dashAuth.dashCSR.TMPL_Names.TemplateName_ReadOnlyRole;
            }
            else if (dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.None)
            {
                if (defaultAuthType == DASHAuthentication.AuthenticationTypes.DASHCertificate)
                {
                    certBasedAuth.IsChecked = true;
                }
                else if(defaultAuthType == DASHAuthentication.AuthenticationTypes.ADDomain)
                {
                    certBasedAuth.IsChecked = false;
                    activedirectoryuser.Visibility = Visibility.Visible;
                    txtactivedirectoryuser.Visibility = Visibility.Visible;
                    activedirectoryuser.IsChecked = true;
                }
                else
                {
                    certBasedAuth.IsChecked = false;
                    activedirectoryuser.IsChecked = false;
                    grdactiveDirectory.Visibility = Visibility.Hidden;
                    grdcertbasedAuth.Visibility = Visibility.Hidden;
                    grdDigestAuth.Visibility = Visibility.Visible;
                    activedirectoryuser.Visibility = Visibility.Visible;
                    txtactivedirectoryuser.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Closes without setting DialogResult and leaves dashAuth unchanged.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("User cancelled, so closing DASH Digest user popup");
            this.Close();
        }

        /// <summary>
        /// Copies the fields of the chosen type into a new detail object only when ValidateUser
        /// passes, checking the type in the same order as ValidateUser: certificate, then
        /// directory, then digest. Detail objects for the other types are left as they were. An
        /// exception is logged and the dialog stays open.
        /// </summary>
        private void adduser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidateUser())
                {
                    if (certBasedAuth.IsChecked == true)
                    {
                        dashAuth.AuthenticationType = DASHAuthentication.AuthenticationTypes.DASHCertificate;
                        // A new DASH_CSR replaces any earlier one, so values from a previous edit
                        // are dropped rather than merged.
                        dashAuth.dashCSR = new DASHAuthentication.DASH_CSR();
                        dashAuth.dashCSR.ADCS_ServerName = txtadcsname.Text.Trim();
                        dashAuth.dashCSR.TemplateName = txtadcstemplatename.Text.Trim();
                        dashAuth.dashCSR.CACertificatename = txtcacertname.Text.Trim();
                        // Convert.ToInt32 throws on text it cannot read as an int, for example
                        // 99999999999, because ValidateCertBasedAuth checks only that the field is
                        // not blank. The catch below logs the exception and the dialog stays open.
                        dashAuth.dashCSR.RenewDays = Convert.ToInt32(txtrenewperiod.Text);

                        dashAuth.dashCSR.TMPL_Names.TemplateName_AdminRole = txtConsoleAdminTempName.Text.Trim();
                        dashAuth.dashCSR.TMPL_Names.TemplateName_StdRole = txtConsoleStdTempName.Text.Trim();
                        dashAuth.dashCSR.TMPL_Names.TemplateName_ReadOnlyRole = txtConsoleROTempName.Text.Trim();
                    }
                    else if (activedirectoryuser.IsChecked == true)
                    {
                        dashAuth.AuthenticationType = DASHAuthentication.AuthenticationTypes.ADDomain;
                        dashAuth.adDetails = new DASHAuthentication.ADDetails();
                        // Directory fields are stored exactly as typed, while the digest name and
                        // the certificate fields are trimmed.
                        dashAuth.adDetails.UserPN = txtuserpn.Text;
                        dashAuth.adDetails.ServicePwd = txtServicePassword.Password;
                        dashAuth.adDetails.Domainname = txtdomainname.Text;
                        dashAuth.adDetails.SID = txtsid.Text;
                    }
                    else
                    {
                        dashAuth.AuthenticationType = DASHAuthentication.AuthenticationTypes.Digest;
                        dashAuth.digestUser = new DASHAuthentication.DigestUser();
                        dashAuth.digestUser.DASHUsername = txtusername.Text.Trim();
                        dashAuth.digestUser.Password = txtpassword.Password;
                        // The stored RoleID is the combo position, not Roletype.Id. The two are
                        // equal only when the roleTypes values run 0, 1, 2 and so on in
                        // declaration order.
                        dashAuth.digestUser.RoleID = cmbroles.SelectedIndex;
                        dashAuth.digestUser.EnableUser = enableuser.IsChecked == true ? 1 : 0;
                    }
                    // DialogResult true marks the entry as accepted, which is the only path in
                    // this window that sets it.
                    DialogResult = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Also wired to the SID and domain-name boxes in the markup. Marking the Space key handled
        /// stops the text box from inserting a typed space.
        /// </summary>
        private void txtusername_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }

                base.OnPreviewKeyDown(e);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        private void txtuserpn_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Checks the certificate fields from top to bottom and stops at the first blank one,
        /// marking it red. Each field that passes gets its border and warning reset first, so at
        /// most one new warning appears per click. The renew period is checked only for being
        /// non-blank here.
        /// </summary>
        private bool ValidateCertBasedAuth()
        {
            if (string.IsNullOrWhiteSpace(txtadcsname.Text))
            {
                ShowLabel(lbladcsnameWarning, "ADCS_Required", Brushes.Red);
                txtadcsname.BorderBrush = Brushes.Red;
                return false;
            }
            txtadcsname.BorderBrush = Brushes.Silver;
            lbladcsnameWarning.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtadcstemplatename.Text))
            {
                ShowLabel(lbladcstemplatenameWarning, "ADCSTemplate_Required", Brushes.Red);
                txtadcstemplatename.BorderBrush = Brushes.Red;
                return false;
            }
            txtadcstemplatename.BorderBrush = Brushes.Silver;
            lbladcstemplatenameWarning.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtrenewperiod.Text))
            {
                txtrenewperiod.BorderBrush = Brushes.Red;
                ShowLabel(lblrenewperiodWarning, "RenewPeriod_Required", Brushes.Red);
                return false;
            }
            txtrenewperiod.BorderBrush = Brushes.Silver;
            lblrenewperiodWarning.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtcacertname.Text))
            {
                ShowLabel(lblcacertnameWarning, "CACertname_Required", Brushes.Red);
                txtcacertname.BorderBrush = Brushes.Red;
                return false;
            }
            txtcacertname.BorderBrush = Brushes.Silver;
            lblcacertnameWarning.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtConsoleAdminTempName.Text))
            {
                ShowLabel(lblConsoleAdminTempNameWar, "AdminConsoleTemplate_Required", Brushes.Red);
                txtConsoleAdminTempName.BorderBrush = Brushes.Red;
                return false;
            }
            txtConsoleAdminTempName.BorderBrush = Brushes.Silver;
            lblConsoleAdminTempNameWar.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtConsoleStdTempName.Text))
            {
                ShowLabel(lblConsoleStdTempNameWar, "StdConsoleTemplate_Required", Brushes.Red);
                txtConsoleStdTempName.BorderBrush = Brushes.Red;
                return false;
            }
            txtConsoleStdTempName.BorderBrush = Brushes.Silver;
            lblConsoleStdTempNameWar.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(txtConsoleROTempName.Text))
            {
                ShowLabel(lblConsoleROTempNameWar, "ROConsoleTemplate_Required", Brushes.Red);
                txtConsoleROTempName.BorderBrush = Brushes.Red;
                return false;
            }
            txtConsoleROTempName.BorderBrush = Brushes.Silver;
            lblConsoleROTempNameWar.Visibility = Visibility.Hidden;

            return true;
        }
        /// <summary>
        /// Returns false when another digest entry has the same Username, ignoring case, and flags
        /// the username box at the same time; true means the name is free. Example: with "Admin"
        /// stored at index 2, typing "admin" while editing index 0 gives false, but while editing
        /// index 2 that entry is skipped and the result is true.
        /// </summary>
        public bool CheckIfDigestUsernameExists(string username)
        {
            for (int i = 0; i < Global.provisioningData.dashAuthentications.Count; i++)
            {
                if (i != SelectedIndex)
                {
                    DASHAuthentication dasAuthObj = Global.provisioningData.dashAuthentications[i];
                    if (dasAuthObj.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest && dasAuthObj.Username.Equals(username,StringComparison.OrdinalIgnoreCase))
                    {
                        ShowLabel(lblusernamewarning, "Username_alredyExist", Brushes.Red);
                        txtusername.BorderBrush = Brushes.Red;
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Certificate input returns the result of ValidateCertBasedAuth directly. The digest and
        /// directory branches check every field without returning early, so all failing fields show
        /// their warnings at once. If an exception occurs, it is logged and the value that result
        /// holds at that point is returned.
        /// </summary>
        private bool ValidateUser()
        {
            Log.Info("Validating username details, user name choosen - " + txtusername.Text);
            bool result = true;
            try
            {
                if (certBasedAuth.IsChecked == true)
                {
                    return ValidateCertBasedAuth();
                }
                else if (activedirectoryuser.IsChecked == false)
                {
                    // ValidatePassword returns true for a short password after showing only an
                    // orange warning, so a short password does not block saving.
                    result = ValidatePassword();

                    // Any result other than OK from ValidateStringForMinMax is reported with the
                    // same Username_required message.
                    if (Utils.ValidateStringForMinMax(txtusername.Text) != Utils.StringValidationReturnTypes.VALID_STRING)
                    {
                        txtusername.BorderBrush = Brushes.Red;
                        ShowLabel(lblusernamewarning, "Username_required", Brushes.Red);
                        result = false;
                    }
                    else
                    {
                        // The trimmed name is compared, matching the trimmed value that
                        // adduser_Click stores.
                        if (!CheckIfDigestUsernameExists(txtusername.Text.Trim()))
                        {
                            result = false;
                        }
                        else
                        {
                            txtusername.BorderBrush = Brushes.Silver;
                            lblusernamewarning.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else
                {
                    if (Utils.ValidateStringForMinMax(txtuserpn.Text) != Utils.StringValidationReturnTypes.VALID_STRING)
                    {
                        ShowLabel(lbluserpnwarning, "Username_required", Brushes.Red);
                        txtuserpn.BorderBrush = Brushes.Red;
                        result = false;
                    }
                    else
                    {
                        txtuserpn.BorderBrush = Brushes.Silver;
                        lbluserpnwarning.Visibility = Visibility.Hidden;
                    }
                    if (Utils.ValidateStringForMinMax(txtsid.Text) != Utils.StringValidationReturnTypes.VALID_STRING)
                    {
                        ShowLabel(lblsidwarning, "SID_required", Brushes.Red);
                        txtsid.BorderBrush = Brushes.Red;
                        result = false;
                    }
                    else
                    {
                        txtsid.BorderBrush = Brushes.Silver;
                        lblsidwarning.Visibility = Visibility.Hidden;
                    }
                    // Only an exactly empty domain is rejected here; Window_Loaded fills this box
                    // with the machine's domain name.
                    if (txtdomainname.Text.Equals(string.Empty))
                    {
                        ShowLabel(lbldomainnamewarning, "Domain_required", Brushes.Red);
                        txtdomainname.BorderBrush = Brushes.Red;
                        result = false;
                    }
                    else
                    {
                        txtdomainname.BorderBrush = Brushes.Silver;
                        lbldomainnamewarning.Visibility = Visibility.Hidden;
                    }

                }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Trims the password only for this check; adduser_Click stores it untrimmed. Example: "
        /// " trims to empty and fails as required. A non-empty password shorter than
        /// Global.PASSWORD_RECOMMENDED_LENGTH passes with a warning, and its border keeps whatever
        /// colour it had.
        /// </summary>
        private bool ValidatePassword()
        {
            string password = txtpassword.Password.Trim();
            if (password.Equals(string.Empty))
            {
                ShowLabel(lblpasswordwarning, "Password_required", Brushes.Red);
                txtpassword.BorderBrush = Brushes.Red;
                return false;
            }
            else if (password.Length < Global.PASSWORD_RECOMMENDED_LENGTH)
            {
                ShowLabel(lblpasswordwarning, "war_DASHWeakPassword", Brushes.Orange);
                // Orange background since we cannot force the user to use the recommended length of password.
            }
            else
            {
                txtpassword.BorderBrush = Brushes.Silver;
                lblpasswordwarning.Visibility = Visibility.Hidden;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the role list from the roleTypes enum each time the combo box loads, showing
        /// each item through its Name property. Underscores become hyphens, so a value named A_B
        /// appears as A-B, and SelectRoles appears as "Select Roles".
        /// </summary>
        private void cmbroles_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Log.Debug("Loading role types");
                cmbroles.Items.Clear();

                // Enum.GetValues returns the values in ascending numeric order, so each combo
                // position follows the value order, not the declaration order.
                foreach (var item in Enum.GetValues(typeof(roleTypes)).Cast<roleTypes>().Select(t => new Roletype { Id = (int)t, Name = t.ToString() }))
                {
                    if (item.Name.Contains("_"))
                    {
                        item.Name = item.Name.Replace('_', '-');
                    }
                    if (item.Name.Equals("Standard"))
                    {
                        item.Name = "Standard";
                    }
                    if (item.Name.Equals("SelectRoles"))
                    {
                        item.Name = "Select Roles";
                    }
                    cmbroles.Items.Add(item);
                }

                // Raises SelectionChanged, whose handler ignores index 0, so CheckingChanges is
                // called here explicitly.
                cmbroles.SelectedIndex = 0;
                CheckingChanges();
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }
        /// <summary>
        /// Press-and-hold reveal for the digest password: pressing the eye shows it, and releasing
        /// or leaving the button hides it again.
        /// </summary>
        private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            Hidepassword();
        }


        /// <summary>
        /// Same press-and-hold pattern for the service password in the directory grid.
        /// </summary>
        private void SP_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Showpassword_SP();
        }


        private void SP_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Hidepassword_SP();
        }


        private void SP_MouseLeave(object sender, MouseEventArgs e)
        {
            Hidepassword_SP();
        }



        /// <summary>
        /// The read-only text box shares the PasswordBox's grid cell, so swapping visibility shows
        /// plain text in the same spot. The text is copied on each press, so it matches the current
        /// password.
        /// </summary>
        private void Showpassword_SP()
        {
            txtVisibleServicePasswordbox.Visibility = Visibility.Visible;
            txtServicePassword.Visibility = Visibility.Hidden;
            txtVisibleServicePasswordbox.Text = txtServicePassword.Password;
        }

        /// <summary>
        /// Unlike Hidepassword, focus is not moved back to the service password box.
        /// </summary>
        private void Hidepassword_SP()
        {
            txtVisibleServicePasswordbox.Visibility = Visibility.Hidden;
            txtServicePassword.Visibility = Visibility.Visible;
        }

        private void Showpassword()
        {
            txtVisiblePasswordbox.Visibility = Visibility.Visible;
            txtpassword.Visibility = Visibility.Hidden;
            txtVisiblePasswordbox.Text = txtpassword.Password;
        }

        /// <summary>
        /// Returns focus to the PasswordBox so typing can continue once the mouse is released.
        /// </summary>
        private void Hidepassword()
        {
            txtVisiblePasswordbox.Visibility = Visibility.Hidden;
            txtpassword.Visibility = Visibility.Visible;
            txtpassword.Focus();
        }

        private void ImgShowHide_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Showpassword();
        }

        private void ImgShowHide_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Hidepassword();
        }

        /// <summary>
        /// The digest eye button is shown only while a password exists; the service password eye
        /// has no such rule and is always visible.
        /// </summary>
        private void Showimage()
        {
            try
            {
                if (txtpassword.Password.Length > 0)
                {
                    btneyeimage.Visibility = Visibility.Visible;
                }
                else
                {
                    btneyeimage.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// The Add branch runs only when the localized btnadd text is exactly "Add". Its nested
        /// else chain amounts to an OR: the flag is true if the password, username or SID is
        /// non-empty, the role index is not 1, or the enable toggle is off. Example: with every
        /// field empty, index 0 selected and the toggle on, the result is true because 0 is not 1.
        /// Otherwise the flag is cleared only when no role is selected.
        /// </summary>
        private void CheckingChanges()
        {
            try
            {
                if (btnadd.Text == "Add")
                {

                    if (txtpassword.Password.Length > 0)
                    {
                        isinputsChanged = true;
                    }
                    else
                    {
                        isinputsChanged = false;
                        if (txtusername.Text.Length > 0)
                        {
                            isinputsChanged = true;
                        }
                        else
                        {
                            isinputsChanged = false;
                            if (txtsid.Text.Length > 0)
                            {
                                isinputsChanged = true;
                            }
                            else
                            {
                                isinputsChanged = false;
                                if (!cmbroles.SelectedIndex.Equals(1))
                                {
                                    isinputsChanged = true;
                                }
                                else
                                {
                                    isinputsChanged = false;
                                    if (enableuser.IsChecked == false)
                                    {
                                        isinputsChanged = true;
                                    }
                                    else
                                    {
                                        isinputsChanged = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (cmbroles.SelectedValue is null)
                    {
                        isinputsChanged = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Revalidates on every keystroke, so clearing the box brings back the required warning at
        /// once, and Showimage hides the eye button when the box is empty.
        /// </summary>
        private void txtpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckingChanges();
            ValidatePassword();
            Showimage();
        }

        private void txtServicePassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Prefills the domain from the machine's IP global properties. This runs before
        /// Window_ContentRendered, so a stored domain from LoadingPreviousValues overwrites it.
        /// windowLoaded is set only after this, which lets the toggle handlers respond from then
        /// on.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtdomainname.Text = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            windowLoaded = true;
        }

        /// <summary>
        /// Index 0 is the default chosen by cmbroles_Loaded, so selecting it does not recompute the
        /// change flag.
        /// </summary>
        private void cmbroles_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (cmbroles.SelectedIndex != 0) { CheckingChanges(); }

            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty for the live warning. The duplicate-name check runs
        /// only when Add is clicked.
        /// </summary>
        private void txtusername_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CheckingChanges();
            if (txtusername.Text.Trim().Length > 0)
            {
                lblusernamewarning.Visibility = System.Windows.Visibility.Hidden;
                txtusername.BorderBrush = Brushes.Silver;
            }
            else
            {
                ShowLabel(lblusernamewarning, "Username_required", Brushes.Red);
            }
        }

        private void txtuserpn_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CheckingChanges();
        }

        /// <summary>
        /// Runs on every close path, including Escape and a successful add, so the main window's
        /// blur is always removed.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                _ = isinputsChanged;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            this.utilityRepository.DisableblureffectonMainwindow();
        }

        /// <summary>
        /// Shows the localized pending-changes warning with Yes/No buttons, No as the default, and
        /// returns the button the user chose.
        /// </summary>
        private MessageBoxResult ShowMessage()
        {
            string message = Global.rmLookup.GetString("war_Pendingchanges");
            Log.Info("Showing warning message to user for pending changes. " + message);
            return MessageBox.Show(this,
                message,
                RenteVik.Global.APPNAME,
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning,
                MessageBoxResult.No);
        }

        /// <summary>
        /// The windowLoaded gate skips change tracking for toggle events raised before the window
        /// has loaded.
        /// </summary>
        private void enableuser_Checked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            { CheckingChanges(); }
        }

        private void enableuser_Unchecked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            { CheckingChanges(); }
        }

        /// <summary>
        /// Switching to digest is allowed when Utils.GetDashDigestUserCount is below 5 or this
        /// entry is already digest. Example: a count of 5 on an ADDomain entry is refused, while a
        /// count of 4 is allowed. On refusal, checking the toggle again raises
        /// activedirectoryuser_Checked, so its check and grid switch run again.
        /// </summary>
        private void activedirectoryuser_Unchecked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                if (!((Utils.GetDashDigestUserCount() < Global.USERS_COUNT || dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)))
                {
#pragma warning disable CA1416 // Validate platform compatibility
                    activedirectoryuser.IsChecked = true;
#pragma warning restore CA1416 // Validate platform compatibility
                    MessageBox.Show("Digest user authentication scheme limit is reached. Cannot switch to Digest authentication.", RenteVik.Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    grdDigestAuth.Visibility = Visibility.Visible;
                    grdactiveDirectory.Visibility = Visibility.Hidden;
                    grdcertbasedAuth.Visibility = Visibility.Hidden;
                }

            }
        }

        /// <summary>
        /// Returns true when any entry other than this one is a directory account, which means only
        /// one directory entry may exist.
        /// </summary>
        private bool CheckIfADUserExists()
        {
            for (int i = 0; i < Global.provisioningData.dashAuthentications.Count; i++)
            {
                if (i != SelectedIndex)
                {
                    if (Global.provisioningData.dashAuthentications[i].AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// On refusal, unchecking the toggle raises activedirectoryuser_Unchecked, which then
        /// decides which grid stays visible.
        /// </summary>
        private void activedirectoryuser_Checked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                if (CheckIfADUserExists())
                {
                    MessageBox.Show(Global.rmLookup.GetString("warADLimit"), RenteVik.Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                    activedirectoryuser.IsChecked = false;
                    return;
                }
                grdDigestAuth.Visibility = Visibility.Hidden;
                grdactiveDirectory.Visibility = Visibility.Visible;
                grdcertbasedAuth.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Live feedback only: an empty SID shows its warning as the user types, and ValidateUser
        /// repeats the check when Add is clicked.
        /// </summary>
        private void txtsid_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CheckingChanges();

            if (txtsid.Text.Equals(string.Empty))
            {
                ShowLabel(lblsidwarning, "SID_required", Brushes.Red);
                txtsid.BorderBrush = Brushes.Red;
            }
            else
            {
                txtsid.BorderBrush = Brushes.Silver;
                lblsidwarning.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same live feedback for the domain; only an exactly empty string shows the warning.
        /// </summary>
        private void txtdomainname_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CheckingChanges();
            if (txtdomainname.Text.Equals(string.Empty))
            {
                ShowLabel(lbldomainnamewarning, "Domain_required", Brushes.Red);
                txtdomainname.BorderBrush = Brushes.Red;
            }
            else
            {
                txtdomainname.BorderBrush = Brushes.Silver;
                lbldomainnamewarning.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Returns true when any entry other than this one uses certificate enrolment, which means
        /// only one such entry may exist.
        /// </summary>
        private bool CheckIfCertAuthExists()
        {
            for (int i = 0; i < Global.provisioningData.dashAuthentications.Count; i++)
            {
                if (SelectedIndex != i)
                {
                    if (Global.provisioningData.dashAuthentications[i].AuthenticationType == DASHAuthentication.AuthenticationTypes.DASHCertificate)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Hides the directory toggle and its caption while certificate enrolment is chosen, and
        /// makes the window taller so the sixteen-row certificate grid fits.
        /// </summary>
        private void certBasedAuth_Checked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                if (CheckIfCertAuthExists())
                {
                    MessageBox.Show(Global.rmLookup.GetString("war_dashAuthExists"), RenteVik.Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Unchecking the toggle raises certBasedAuth_Unchecked, which applies the
                    // digest and directory limits before showing a grid.
                    certBasedAuth.IsChecked = false;
                    return;
                }

                grdDigestAuth.Visibility = Visibility.Hidden;
                grdactiveDirectory.Visibility = Visibility.Hidden;
                activedirectoryuser.Visibility = Visibility.Hidden;
                txtactivedirectoryuser.Visibility = Visibility.Hidden;
                grdcertbasedAuth.Visibility = Visibility.Visible;
                this.Height = 643;
            }
        }

        /// <summary>
        /// Leaving certificate mode needs a free slot: digest is free below 5 digest users or when
        /// this entry is digest, and directory is free when no directory user exists or this entry
        /// is one. Example: 5 digest users, no directory user and a new entry give
        /// isFreeDigestUserAvail false and isFreeADUserAvail true, so the directory grid is forced.
        /// When neither is free, the toggle is checked again.
        /// </summary>
        private void certBasedAuth_Unchecked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                bool isFreeDigestUserAvail = (Utils.GetDashDigestUserCount() < Global.USERS_COUNT || dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest);
                bool isFreeADUserAvail = (Utils.GetADUserCount() < 1 || dashAuth.AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain);
                if (!isFreeDigestUserAvail && !isFreeADUserAvail)
                {
                    certBasedAuth.IsChecked = true;
                    MessageBox.Show("Both Digest and Active Directory authentication scheme limits are reached. Cannot switch authentication type.", RenteVik.Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    grdcertbasedAuth.Visibility = Visibility.Hidden;
                    activedirectoryuser.Visibility = Visibility.Visible;
                    txtactivedirectoryuser.Visibility = Visibility.Visible;
                    if (isFreeDigestUserAvail == false)
                    {
                        // Setting the toggle here raises activedirectoryuser_Checked, whose own
                        // duplicate check runs as well.
                        activedirectoryuser.IsChecked = true;
                        grdactiveDirectory.Visibility = Visibility.Visible;
                        grdDigestAuth.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        if (activedirectoryuser.IsChecked == true)
                        {
                            grdactiveDirectory.Visibility = Visibility.Visible;
                            grdDigestAuth.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            grdactiveDirectory.Visibility = Visibility.Hidden;
                            grdDigestAuth.Visibility = Visibility.Visible;
                        }
                    }
                    // Restores the height set in the markup for the shorter digest and directory
                    // grids.
                    this.Height = 425;
                }
            }
        }

        /// <summary>
        /// Rejects each piece of typed text that int.TryParse cannot read, so "7" is accepted while
        /// "a" and a lone "-" are rejected.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !int.TryParse(e.Text, out _);
        }

        /// <summary>
        /// Stored values are applied only after the window has loaded, so the toggle changes they
        /// cause run the limit checks and grid switches.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            LoadingPreviousValues();
        }
    }
}
