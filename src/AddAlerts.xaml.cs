/*
 * Dialog for adding or editing an alert made of a name, a destination URL and an enabled flag. The
 * mode is chosen by comparing the button text with the localized "addalertTitle" string.
 * Window_Loaded records the initial field values and sets windowLoaded. After that, every text or
 * checkbox change reruns CheckingChanges to keep isinputsChanged current. On a valid submit, the
 * built Alert goes to the caller's callback and the window closes. Closing with unsaved changes
 * asks for confirmation, and the main window's blur is removed only when the close goes ahead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenteVik.Interface;
using RenteVik.Repository;
using Newtonsoft.Json;


namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddAlerts.xaml
    /// </summary>
    public partial class AddAlerts
    {
        /// <summary>
        /// Receives the finished Alert; this dialog does not store the alert itself.
        /// </summary>
        Action<Alert> fnAddAlert;
        IUtilityRepository utilityRepository;
        /// <summary>
        /// Filled through the ref argument of GetProfilesJSON in Checkingalert.
        /// </summary>
        private string jsonAlertobject;
        /// <summary>
        /// Read together with isdataSaved in Window_Closing to decide whether to warn about pending
        /// changes.
        /// </summary>
        private bool isinputsChanged;
        /// <summary>
        /// Keeps change handlers from running CheckingChanges until Window_Loaded has recorded the
        /// initial values.
        /// </summary>
        private bool windowLoaded = false;
        private bool isdataSaved;
        bool enableAlertchecked;
        /// <summary>
        /// Initial name and URL recorded in Window_Loaded; in edit mode CheckingChanges compares
        /// the current text against them.
        /// </summary>
        public string alertName = string.Empty;
        public string url = string.Empty;

        public AddAlerts()
        {
            InitializeComponent();
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            Resourcesettings();
        }
        private void Resourcesettings()
        {
            Title = Global.rmLookup.GetString("Title_addalerts");
            lblalertname.Content = Global.rmLookup.GetString("lbl_alertname");
            lbl_url.Content = Global.rmLookup.GetString("lbl_url");
            lbl_enablealert.Text = Global.rmLookup.GetString("lbl_enablealert");
            btnaddalert.Text = Global.rmLookup.GetString("btn_addalert"); ;
            txtalertname.ToolTip = Global.rmLookup.GetString("tt_alertname");
            txturl.ToolTip = Global.rmLookup.GetString("tt_url");
            enablealert.ToolTip = Global.rmLookup.GetString("tt_enableadministration");
            btnaddalert.ToolTip = Global.rmLookup.GetString("tt_addalert");
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { Close(); }
        }
        /// <summary>
        /// The constructor used with a callback; it also creates the repository used for loading
        /// alerts and removing the blur.
        /// </summary>
        public AddAlerts(Action<Alert> addalert)
        {
            InitializeComponent();
            this.fnAddAlert = addalert;
            utilityRepository = new UtilityRepository();
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Tab order puts the name box first and the URL box second.
            SetTaborder();
            Resourcesettings();
        }

        private void SetTaborder()
        {
            txtalertname.TabIndex = 1;
            txtalertname.IsTabStop = true;
            txturl.TabIndex = 2;
            txturl.IsTabStop = true;
        }
        /// <summary>
        /// Sets isinputsChanged to true at the first difference it finds and otherwise leaves it
        /// false. In add mode, non-empty name or URL text, or an unchecked box, counts as a change.
        /// In edit mode, a value that differs from the one recorded at load counts. For example, a
        /// name recorded as "A" and edited to "AB" gives true.
        /// </summary>
        private void CheckingChanges()
        {
            Log.Info("Checking for changes in the form.");
            try
            {
                // Add and edit mode are told apart only by the button's text, here and in
                // addalert_Click and ValidateAlert.
                if (btnaddalert.Text == Global.rmLookup.GetString("addalertTitle"))
                {
                    if (txtalertname.Text.Length > 0)
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                    if (txturl.Text.Length > 0)
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                    if (enablealert.IsChecked == false)
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                }
                else
                {
                    if (!alertName.Equals(txtalertname.Text))
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                    if (!url.Equals(txturl.Text))
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                    // IsChecked is a nullable bool, so it is boxed for this comparison; a null
                    // (indeterminate) state never equals the recorded bool and counts as a change.
                    if (!enableAlertchecked.Equals(enablealert.IsChecked))
                    {
                        isinputsChanged = true;
                        return;
                    }
                    isinputsChanged = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        private void addalert_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Trying to add alert.");
            try
            {
                if (ValidateAlert())
                {
                    Log.Info("Validation of alert details successful. Adding alert details.");
                    // The object initializer runs after the constructor and assigns Name,
                    // DestinationURL, Editmode and IsEnabled, so those are the values the alert
                    // ends with. Editmode is the localized Insert_command or Edit_command string,
                    // depending on the mode.
                    Alert alert = new Alert(txtalertname.Text, txturl.Text, null,
                        btnaddalert.Text == Global.rmLookup.GetString("addalertTitle") ? Global.rmLookup.GetString("Insert_command") : Global.rmLookup.GetString("Edit_command"), enablealert.IsChecked == true ? true : false)
                    //Added Properties
                    {
                        Name = txtalertname.Text,
                        DestinationURL = txturl.Text,
                        Editmode= btnaddalert.Text == Global.rmLookup.GetString("addalertTitle") ? Global.rmLookup.GetString("Insert_command") : Global.rmLookup.GetString("Edit_command"),
                        IsEnabled= enablealert.IsChecked == true ? true : false,
                    };
                    // If the callback throws, the catch logs the error and the dialog stays open
                    // with isdataSaved still false.
                    fnAddAlert(alert);
                    // Set before Close so Window_Closing skips the pending-changes prompt.
                    isdataSaved = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// Returns true when a stored alert's trimmed name equals the trimmed name box text, using
        /// a case-sensitive comparison. If the JSON cannot be loaded, or if parsing or the loop
        /// throws, the result is false, so the duplicate check lets the name through.
        /// </summary>
        private bool Checkingalert()
        {
            var checkIfAlertExits = false;
            try
            {
                if (utilityRepository.GetProfilesJSON(Global.alertFilename, ref jsonAlertobject))
                {
                    var alerts =JsonConvert.DeserializeObject<List<Alert>>(jsonAlertobject);
                    foreach (var item in alerts)
                    {
                        // The null-conditional makes an alert with no name compare as null, which
                        // never matches the non-null text.
                        if(item.Name?.Trim() == txtalertname.Text.Trim())
                        {
                            checkIfAlertExits = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return checkIfAlertExits;
        }
        private MessageBoxResult ShowMessage()
        {
            // Cancel is the default button; choosing OK closes the window and drops the changes.
            var messageBoxResult = MessageBox.Show(this, Global.rmLookup.GetString("war_Pendingchanges"), Global.APPNAME, MessageBoxButton.OKCancel, MessageBoxImage.Warning,
            MessageBoxResult.Cancel);
            return messageBoxResult;
        }
        /// <summary>
        /// Runs every check instead of stopping at the first failure, so name and URL errors can be
        /// shown together. Returns false if any check fails or an exception is caught after one has
        /// already failed.
        /// </summary>
        private bool ValidateAlert()
        {

            Log.Info("Validating Alert details.");
            var validateAlert = true;
            try
            {
                if (txtalertname.Text.Trim().Equals(string.Empty))
                {
                    lblalertnamewarning.Visibility = Visibility.Visible;
                    lblalertnamewarning.Content = Global.rmLookup.GetString("error_AlertEmpty");
                    txtalertname.BorderBrush = System.Windows.Media.Brushes.Red;
                    validateAlert = false;
                }
                else if (!txtalertname.Text.Trim().Equals(string.Empty))
                {
                    txtalertname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblalertnamewarning.Visibility = Visibility.Hidden;
                    // Duplicate names are checked only when adding, so an edited alert can keep
                    // its own name.
                    if (btnaddalert.Text == Global.rmLookup.GetString("addalertTitle"))//check while adding alert
                    {
                        if (Checkingalert() == true)
                        {
                            lblsucess.Visibility = Visibility.Visible;
                            lblsucess.Foreground = System.Windows.Media.Brushes.Red;
                            lblsucess.Content = Global.rmLookup.GetString("Alertname_alredyExist");
                            validateAlert = false;
                        }
                        else
                        {
                            lblsucess.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                        {
                        lblsucess.Visibility = Visibility.Hidden;
                    }
                }
                // check for Empty Url.
                if (txturl.Text.Trim().Equals(string.Empty))
                {
                    lblURLwarning.Visibility = Visibility.Visible;
                    lblURLwarning.Content = Global.rmLookup.GetString("AlertURL_empty");
                    txturl.BorderBrush = System.Windows.Media.Brushes.Red;
                    validateAlert = false;
                }
                else if (!ValidateURL(txturl.Text.Trim()))
                {
                    txtalertname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblURLwarning.Visibility = Visibility.Visible;
                    lblURLwarning.Content = Global.rmLookup.GetString("error_AlertURL");
                    txturl.BorderBrush = System.Windows.Media.Brushes.Red;
                    validateAlert = false;
                }
                else
                {
                    txtalertname.BorderBrush = System.Windows.Media.Brushes.Silver;
                    lblURLwarning.Visibility = Visibility.Hidden;
                    txturl.BorderBrush = System.Windows.Media.Brushes.Silver;
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
            return validateAlert;
        }
        private bool ValidateURL(string URL_String)
        {
            Log.Info("Validating URL.");
            if (URL_String == null) return false;
            URL_String = URL_String.Trim();
            if (URL_String.Length <= 0) return false;

            bool iSUrlFound = false;
            try
            {
                if (URL_String.ToLower().StartsWith("http://", StringComparison.Ordinal) || URL_String.ToLower().StartsWith("https://", StringComparison.Ordinal))
                {
                    Uri uriResult;
                    bool result = Uri.TryCreate(URL_String, UriKind.RelativeOrAbsolute, out uriResult)
                      && uriResult.IsAbsoluteUri;
                    if (result) iSUrlFound = true;
                }
            }
            catch (System.ArgumentOutOfRangeException out_range_ex)
            {
                Log.WriteExceptionLog("Exception : " + out_range_ex.Message);
                iSUrlFound = false;
            }
            return iSUrlFound;
        }
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("User cancelled, so closing Alert dialog.");
            Close();
        }
        /// <summary>
        /// Records whatever the fields hold at load time as the baseline for edit-mode change
        /// detection.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("Loaded alert details.");
            alertName = txtalertname.Text;
            url = txturl.Text;
            // A null IsChecked is recorded as false.
            enableAlertchecked = enablealert.IsChecked== true ? true : false;
            windowLoaded = true;
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Closing Alert popup.");
            try
            {
                // Prompts only when something changed and the alert was not handed to the
                // callback.
                if (isinputsChanged && !isdataSaved)
                {
                    var messageBoxResult = ShowMessage();
                    if (messageBoxResult == MessageBoxResult.Cancel)
                    {
                        // Cancelling keeps the dialog open, so the main window stays blurred.
                        e.Cancel = true;

                    }
                }

                // The blur is removed only when the window really closes.
                if (!e.Cancel)
                {
                    utilityRepository.DisableblureffectonMainwindow();
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// This handler and the three below it share one pattern: re-evaluate pending changes on
        /// every edit once loading is done.
        /// </summary>
        private void txtalertname_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (windowLoaded)
            {
                CheckingChanges();
            }
        }

        private void txturl_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (windowLoaded)
            {
                CheckingChanges();
            }
        }

        private void enablealert_Checked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                CheckingChanges();
            }
        }

        private void enablealert_Unchecked(object sender, RoutedEventArgs e)
        {
            if (windowLoaded)
            {
                CheckingChanges();
            }
        }
    }
}
