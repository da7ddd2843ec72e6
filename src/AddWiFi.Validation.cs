/*
 * Handles the input side of the AddWiFi window for the current security-type and EAP panel: it
 * sets keyboard tab order, clears the WLAN fields, fills the EAP method combobox from the EAPTypes
 * enum, shows path tooltips on the certificate boxes, and validates the visible inputs.
 * ValidateWiFi reports its result only through the shared Isinputsvalid flag. It walks the fields
 * in a fixed order and returns at the first failure, so any field after that one is left
 * unchecked. LoadEAP and the combobox Loaded handler share IsWindowLoaded, so whichever fills the
 * list first stops the Loaded handler from filling it again. Most methods catch any exception and
 * log only its message instead of rethrowing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Text;
using RenteVik.Utilities;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddWiFi.xaml
    /// </summary>
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Gives tab stops and a tab sequence to the controls of the panel chosen by index, where 0
        /// to 3 each select a fixed layout. Any other value changes nothing. Controls not listed
        /// for the chosen index keep whatever TabIndex and IsTabStop they already had, because
        /// nothing here resets them.
        /// </summary>
        private void SetTaborder(int index)
        {
            try
            {
                // Layout for EAP with username and password plus certificates: SSID 1, security
                // type 2, EAP method 3, username 4, password 5, private key 6 and its button 7,
                // then CA certificate 9 and 10 and client certificate 11 and 12.
                if (index == 1)
                {
                    txtssid.TabIndex = 1;
                    txtssid.IsTabStop = true;
                    securitytype_combobox.TabIndex = 2;
                    securitytype_combobox.IsTabStop = true;
                    EAPmethod_combobox.TabIndex = 3;
                    EAPmethod_combobox.IsTabStop = true;
                    txtcacertificate.TabIndex = 9;
                    txtcacertificate.IsTabStop = true;
                    btncacerificate.TabIndex = 10;
                    btncacerificate.IsTabStop = true;
                    txtclientcertificate.TabIndex = 11;
                    txtclientcertificate.IsTabStop = true;
                    btnclientcertificate.TabIndex = 12;
                    btnclientcertificate.IsTabStop = true;
                    txtclientprivatekey.TabIndex = 6;
                    txtclientprivatekey.IsTabStop = true;
                    btnprivatekey.TabIndex = 7;
                    btnprivatekey.IsTabStop = true;
                    txtwlanusername.TabIndex = 4;
                    txtwlanusername.IsTabStop = true;
                    txtwlanpassword.TabIndex = 5;
                    txtwlanpassword.IsTabStop = true;
                    btnimage2.TabIndex = 5;
                    btnimage2.IsTabStop = true;
                }
                // Plain layout with a single password: SSID, security type, the password box and
                // its image button take tab positions 1 to 4 in that order.
                if (index == 0)
                {
                    txtssid.TabIndex = 1;
                    txtssid.IsTabStop = true;
                    securitytype_combobox.TabIndex = 2;
                    securitytype_combobox.IsTabStop = true;
                    txtwlanpassword1.TabIndex = 3;
                    txtwlanpassword1.IsTabStop = true;
                    btnimage1.TabIndex = 4;
                    btnimage1.IsTabStop = true;
                }
                // Certificate-based layout with an identity box instead of username and password:
                // identity 4, private key 5 and 6, CA certificate 7 and 8, client certificate 9
                // and 10.
                if (index == 2)
                {
                    txtssid.TabIndex = 1;
                    txtssid.IsTabStop = true;
                    securitytype_combobox.TabIndex = 2;
                    securitytype_combobox.IsTabStop = true;
                    EAPmethod_combobox.TabIndex = 3;
                    EAPmethod_combobox.IsTabStop = true;
                    txtcacertificate.TabIndex = 7;
                    txtcacertificate.IsTabStop = true;
                    btncacerificate.TabIndex = 8;
                    btncacerificate.IsTabStop = true;
                    txtclientcertificate.TabIndex = 9;
                    txtclientcertificate.IsTabStop = true;
                    btnclientcertificate.TabIndex = 10;
                    btnclientcertificate.IsTabStop = true;
                    txtclientprivatekey.TabIndex = 5;
                    txtclientprivatekey.IsTabStop = true;
                    btnprivatekey.TabIndex = 6;
                    btnprivatekey.IsTabStop = true;
                    txtwlanidentity.TabIndex = 4;
                    txtwlanidentity.IsTabStop = true;
                }
                // Layout with CA certificate but no client certificate or private key: second
                // username box 4, its password 5, image button 6, then CA certificate 7 and 8.
                if (index == 3)
                {
                    txtssid.TabIndex = 1;
                    txtssid.IsTabStop = true;
                    securitytype_combobox.TabIndex = 2;
                    securitytype_combobox.IsTabStop = true;
                    EAPmethod_combobox.TabIndex = 3;
                    EAPmethod_combobox.IsTabStop = true;
                    txtcacertificate.TabIndex = 7;
                    txtcacertificate.IsTabStop = true;
                    btncacerificate.TabIndex = 8;
                    btncacerificate.IsTabStop = true;
                    txtusername2.TabIndex = 4;
                    txtusername2.IsTabStop = true;
                    txtwlanpassword2.TabIndex = 5;
                    txtwlanpassword2.IsTabStop = true;
                    btnimage2.TabIndex = 6;
                    btnimage2.IsTabStop = true;
                }
            }
            catch (Exception e)
            {
                Log.WriteExceptionLog("Exception :" + e.Message);
            }

        }
        /// <summary>
        /// Resets the WLAN panel fields to a blank state and returns the listed boxes to the
        /// neutral Silver border. Warning labels only lose their text here and their Visibility is
        /// left unchanged, so a label can stay visible with no text. The SSID box is not cleared.
        /// </summary>
        private void ClearWLANInputs()
        {
            lblssidwarning.Content = string.Empty;
            lblwlanpassword2warning.Content = string.Empty;
            lblwlanpassword3warning.Content = string.Empty;
            lblwlanpassword4warning.Content = string.Empty;
            lblwlanpassword5warning.Content = string.Empty;
            lblidentitywarning.Content = string.Empty;
            txtwlanpassword.Password = string.Empty;
            txtwlanpassword1.Password = string.Empty;
            txtwlanpassword2.Password = string.Empty;
            txtwlanusername.Text = string.Empty;
            txtusername2.Text = string.Empty;
            txtcacertificate.Text = string.Empty;
            txtclientcertificate.Text = string.Empty;
            txtclientprivatekey.Text = string.Empty;
            txtwlanidentity.Text = string.Empty;
            txtwlanpassword.BorderBrush = Brushes.Silver;
            txtwlanpassword1.BorderBrush = Brushes.Silver;
            txtwlanpassword2.BorderBrush = Brushes.Silver;
            txtwlanusername.BorderBrush = Brushes.Silver;
            txtusername2.BorderBrush = Brushes.Silver;
            txtcacertificate.BorderBrush = Brushes.Silver;
            txtclientcertificate.BorderBrush = Brushes.Silver;
            txtclientprivatekey.BorderBrush = Brushes.Silver;
            txtwlanidentity.BorderBrush = Brushes.Silver;
        }
        /// <summary>
        /// Rebuilds the EAP method list from every EAPTypes value, keeping the numeric enum value
        /// as Id so the item can be mapped back to the enum. Setting IsWindowLoaded afterwards
        /// stops EAPmethod_combobox_Loaded from replacing this list.
        /// </summary>
        private void LoadEAP()
        {
            Log.Info("Loading EAP values for WiFi.");
            try
            {
                Log.Debug("Loading EAP Methods");
                EAPmethod_combobox.Items.Clear();
                // The Select is lazy, so each enumeration builds new EAPtype objects. Each rename
                // below therefore has to act on the same instance that is then added, which both
                // branches do.
                var values = Enum.GetValues(typeof(EAPTypes)).Cast<EAPTypes>().Select(t => new EAPtype()
                {
                    Id = (int)t,
                    Name = t.ToString()
                });
                // Security type 4 offers only the second declared enum value. ElementAt(1) throws
                // if the enum has fewer than two members, and the catch below then logs it,
                // leaving the combobox empty.
                if (securitytype_combobox.SelectedIndex == 4)
                {
                    EAPtype type = values.ElementAt(1);
                    // Underscores become hyphens for display. For example, a member named A_B is
                    // shown as A-B, while the Id still holds its numeric value.
                    type.Name = type.Name.Replace('_', '-');
                    EAPmethod_combobox.Items.Add(type);
                }
                else
                {
                    foreach (var value in values)
                    {
                        value.Name = value.Name.Replace('_', '-');
                        EAPmethod_combobox.Items.Add(value);
                    }
                }
                IsWindowLoaded = true;
            }
            catch (Exception e)
            {
                Log.WriteExceptionLog("Exception :" + e.Message);
            }
        }
        /// <summary>
        /// Fills the EAP list with every method when the combobox first loads, but only if LoadEAP
        /// has not already filled it. The list is never filtered here, unlike LoadEAP's branch for
        /// security type 4.
        /// </summary>
        private void EAPmethod_combobox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsWindowLoaded)
                {
                    Log.Debug("Loading EAP Methods");
                    EAPmethod_combobox.Items.Clear();
                    var values = Enum.GetValues(typeof(EAPTypes)).Cast<EAPTypes>().Select(t => new EAPtype()
                    {
                        Id = (int)t,
                        Name = t.ToString()
                    });
                    foreach (var value in values)
                    {
                        value.Name = value.Name.Replace('_', '-');
                        EAPmethod_combobox.Items.Add(value);
                    }
                    IsWindowLoaded = true;
                }
            }
            catch (Exception exp)
            {
                Log.WriteExceptionLog("Exception :" + exp.Message);
            }
        }

        /// <summary>
        /// Shows the full typed path as the tooltip, because a long path can be cut off in the box.
        /// When the box is empty it falls back to the localized hint stored under Tooltip_CAcert.
        /// Whitespace-only text counts as non-empty and becomes the tooltip.
        /// </summary>
        private void Txtcacertificate_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!txtcacertificate.Text.Equals(string.Empty))
                {
                    txtcacertificate.ToolTip = txtcacertificate.Text;
                }
                else
                {
                    txtcacertificate.ToolTip = Global.rmLookup.GetString("Tooltip_CAcert");
                }
            }
            catch (Exception exp)
            {
                Log.WriteExceptionLog("Exception :" + exp.Message);
            }
        }
        /// <summary>
        /// Same tooltip rule as the CA certificate box: the path when one is present, otherwise the
        /// Tooltip_Clientcert resource string.
        /// </summary>
        private void Txtclientcertificate_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!txtclientcertificate.Text.Equals(string.Empty))
                {
                    txtclientcertificate.ToolTip = txtclientcertificate.Text;
                }
                else
                {
                    txtclientcertificate.ToolTip = Global.rmLookup.GetString("Tooltip_Clientcert");
                }
            }
            catch (Exception exp)
            {
                Log.WriteExceptionLog("Exception :" + exp.Message);
            }
        }
        /// <summary>
        /// Same tooltip rule for the private key path, falling back to the Tooltip_ClientPrivatekey
        /// resource string.
        /// </summary>
        private void Txtclientprivatekey_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!txtclientprivatekey.Text.Equals(string.Empty))
                {
                    txtclientprivatekey.ToolTip = txtclientprivatekey.Text;
                }
                else
                {
                    txtclientprivatekey.ToolTip = Global.rmLookup.GetString("Tooltip_ClientPrivatekey");
                }
            }
            catch (Exception exp)
            {
                Log.WriteExceptionLog("Exception :" + exp.Message);
            }
        }
        /// <summary>
        /// Checks the inputs in a fixed order and leaves the outcome in Isinputsvalid. Each failure
        /// marks its field and returns at once, and each pass sets the flag back to true. Because
        /// most checks depend on IsVisible, only controls in the currently displayed panel are
        /// validated.
        /// </summary>
        private void ValidateWiFi()
        {
            try
            {
                // The emptiness check uses the raw text, while the length check below uses the
                // trimmed text.
                if (!txtssid.Text.Equals(string.Empty))
                {
                    string currentSSID = txtssid.Text.Trim();
                    string ssidAscii = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(currentSSID));
                    // The 32 limit is counted in UTF-8 bytes, not characters. For example, 17
                    // copies of é is 17 characters but 34 bytes, so it fails, while 32 ASCII
                    // letters pass.
                    int ssidLength = Encoding.UTF8.GetByteCount(currentSSID);
                    if (ssidLength > 32)
                    {
                        lblssidwarning.Visibility = Visibility.Visible;
                        lblssidwarning.Content = Global.rmLookup.GetString("SSIDlengthError");
                        txtssid.BorderBrush = Brushes.Red;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblssidwarning.Visibility = Visibility.Collapsed;
                        txtssid.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                else
                {
                    lblssidwarning.Visibility = Visibility.Visible;
                    lblssidwarning.Content = Global.rmLookup.GetString("SSIDNotBlank");
                    txtssid.BorderBrush = Brushes.Red;
                    Isinputsvalid = false;
                    return;
                }
                // Security types 0 and 2 use the single-password box. ValidatePassword is called
                // with mode 2, and on failure the method returns before any later field is
                // checked.
                if (securitytype_combobox.SelectedIndex == 0 || securitytype_combobox.SelectedIndex == 2)
                {
                    if (!ValidatePassword(txtwlanpassword1.Password.Trim(), 2))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword3warning.Visibility = Visibility.Collapsed;
                        txtwlanpassword1.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                // WPF IsVisible is false when the box or any ancestor is hidden. A CA path typed
                // while another panel was shown is discarded here so it is not kept for a layout
                // that does not use it.
                if (!txtcacertificate.IsVisible)
                {
                    txtcacertificate.Text = string.Empty;
                    Isinputsvalid = true;
                }
                // The identity and username boxes both collapse lblidentitywarning when they pass.
                // A later pass can therefore hide a label that an earlier field had used.
                if (txtwlanidentity.IsVisible)
                {
                    if (!ValidateUsername(txtwlanidentity.Text.Trim(), 1))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblidentitywarning.Visibility = Visibility.Collapsed;
                        txtwlanidentity.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                if (txtwlanusername.IsVisible)
                {
                    if (!ValidateUsername(txtwlanusername.Text.Trim(), 1))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblidentitywarning.Visibility = Visibility.Collapsed;
                        txtwlanusername.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                // lblwlanpassword5warning is shared with txtusername2 below, so a valid second
                // username also hides this label.
                if (txtwlanpassword.IsVisible)
                {
                    if (!ValidatePassword(txtwlanpassword.Password.Trim(), 2))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword5warning.Visibility = Visibility.Collapsed;
                        txtwlanpassword.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                if (txtusername2.IsVisible)
                {
                    if (!ValidateUsername(txtusername2.Text.Trim(), 1))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword5warning.Visibility = Visibility.Collapsed;
                        txtusername2.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                // lblwlanpassword2warning is also used by the private key check that follows. A
                // later private key result overwrites what this check left on that label.
                if (txtwlanpassword2.IsVisible)
                {
                    if (!ValidatePassword(txtwlanpassword2.Password.Trim(), 2))
                    {
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword2warning.Visibility = Visibility.Collapsed;
                        txtwlanpassword2.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                // The private key is only required to be non-empty; the path is not checked on
                // disk here. When the box is hidden its text is cleared and the flag is left as
                // the earlier checks set it.
                if (txtclientprivatekey.IsVisible)
                {
                    if (txtclientprivatekey.Text.Equals(string.Empty))
                    {
                        lblwlanpassword2warning.Content = Global.rmLookup.GetString("ClientPrivatekeyNotBlank");
                        txtclientprivatekey.BorderBrush = Brushes.Red;
                        lblwlanpassword2warning.Visibility = Visibility.Visible;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword2warning.Visibility = Visibility.Collapsed;
                        txtclientprivatekey.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                else
                {
                    txtclientprivatekey.Text = string.Empty;
                }
                // The client certificate is also checked only for non-empty text. When the box is
                // hidden the stale path is cleared and the flag is set to true.
                if (txtclientcertificate.IsVisible)
                {
                    if (txtclientcertificate.Text.Equals(string.Empty))
                    {
                        lblwlanpassword4warning.Content = Global.rmLookup.GetString("ClientCertificateNotBlank");
                        txtclientcertificate.BorderBrush = Brushes.Red;
                        lblwlanpassword4warning.Visibility = Visibility.Visible;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblwlanpassword4warning.Visibility = Visibility.Collapsed;
                        txtclientcertificate.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                else
                {
                    txtclientcertificate.Text = string.Empty;
                    Isinputsvalid = true;
                }
                // The renew period must parse as an int and be at most 3650. For example, 3650
                // passes, 3651 shows the warADRenewPeriodMax warning, and abc or an empty box
                // shows the WarTLSAutoGenRenewPeriod warning. Only the upper bound is tested, so 0
                // and negative numbers pass.
                if (txtTLSAutoGenRenewPeriod.IsVisible)
                {
                    int renewperiod = -1;
                    bool IsValid = true;
                    if (int.TryParse(txtTLSAutoGenRenewPeriod.Text, out renewperiod))
                    {
                        if (renewperiod > 3650)
                        {
                            Utils.ShowLabel(lblTLSAutoGenRenewWarning, "warADRenewPeriodMax", Brushes.Red);
                            IsValid = false;
                        }
                    }
                    else
                    {
                        Utils.ShowLabel(lblTLSAutoGenRenewWarning, "WarTLSAutoGenRenewPeriod", Brushes.Red);
                        IsValid = false;
                    }
                    // IsValid collects both failure paths so that the red border and the early
                    // return are applied in one place.
                    if (IsValid)
                    {
                        lblTLSAutoGenRenewWarning.Visibility = Visibility.Collapsed;
                        txtTLSAutoGenRenewPeriod.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                    else
                    {
                        txtTLSAutoGenRenewPeriod.BorderBrush = Brushes.Red;
                        Isinputsvalid = false;
                        return;
                    }
                }
                // The three auto-generation fields below are required whenever they are shown.
                // Unlike the earlier checks, they only toggle their label's Visibility and never
                // set its text, so each label shows whatever Content it already holds.
                if (txtAutoGenADCSName.IsVisible)
                {
                    if (txtAutoGenADCSName.Text.Equals(string.Empty))
                    {
                        txtAutoGenADCSName.BorderBrush = Brushes.Red;
                        lblAutoGenADCSNameWarning.Visibility = Visibility.Visible;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblAutoGenADCSNameWarning.Visibility = Visibility.Collapsed;
                        txtAutoGenADCSName.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                if (txtAutoGenADCSTemplateName.IsVisible)
                {
                    if (txtAutoGenADCSTemplateName.Text.Equals(string.Empty))
                    {
                        txtAutoGenADCSTemplateName.BorderBrush = Brushes.Red;
                        lblAutoGenADCSTemplateNamewarning.Visibility = Visibility.Visible;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblAutoGenADCSTemplateNamewarning.Visibility = Visibility.Collapsed;
                        txtAutoGenADCSTemplateName.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
                if (txtAutoGenRootCACertName.IsVisible)
                {
                    if (txtAutoGenRootCACertName.Text.Equals(string.Empty))
                    {
                        txtAutoGenRootCACertName.BorderBrush = Brushes.Red;
                        lblAutoGenRootCACertNameWarning.Visibility = Visibility.Visible;
                        Isinputsvalid = false;
                        return;
                    }
                    else
                    {
                        lblAutoGenRootCACertNameWarning.Visibility = Visibility.Collapsed;
                        txtAutoGenRootCACertName.BorderBrush = Brushes.Silver;
                        Isinputsvalid = true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteExceptionLog("Exception :" + e.Message);
            }
        }
        /// <summary>
        /// Runs only while isChangeevent is set. It records the sender's control name in
        /// propertyName, re-runs the identity check so its warning updates as the user types, and
        /// then calls Checkinginputschanges. The boolean returned by ValidateUsername is discarded,
        /// so this handler does not change Isinputsvalid itself.
        /// </summary>
        private void Txtwlanidentity_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isChangeevent)
            {
                propertyName = ((TextBox)sender).Name;
                ValidateUsername(txtwlanidentity.Text.Trim(), 1);
                Checkinginputschanges();
            }
        }
    }
}
