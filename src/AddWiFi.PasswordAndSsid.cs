/*
 * Validates the Wi-Fi entry form's password, SSID and username fields as the user types, and
 * checks how many existing profiles have certain types. Results are shown by colouring control
 * borders and showing localized warning labels. The change handlers act only while isChangeevent
 * is set. The password and username handlers store the sender's control name in propertyName, run
 * the matching validator and then call Checkinginputschanges. ValidatePassword reads all four
 * password boxes and acts on whichever are visible, so the label and border it changes depend on
 * which boxes are showing, not only on the text passed in.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddWiFi.xaml
    /// </summary>
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Checks a password only when id is 2; for any other id the body is skipped and false is
        /// returned. The result is false for blank, too-short or pattern-failing input. It is true
        /// otherwise, including the maximum-length and below-recommended-length cases, which only
        /// warn. lblwlanpassword6warning reports for txtwlanpassword1, and lblwlanpassword3warning
        /// is shared by the other three boxes. The callers shown ignore the return value, so their
        /// effect comes only through the labels, borders and focus.
        /// </summary>
        private bool ValidatePassword(string inputString, int id)
        {
            // Starts false, so an id other than 2 returns false without touching any control.
            bool retvalue = false;
            try
            {
                if (id == 2)
                {
                    // Blank input: the four checks below are separate ifs, not an else-if chain,
                    // so every visible box gets the "not blank" message and a red border. When
                    // both txtwlanpassword1 and txtwlanpassword2 are visible, the later Focus call
                    // decides where focus ends.
                    if (inputString.Equals(string.Empty))
                    {
                        // This value is replaced by false at the end of the branch; it is returned
                        // only if one of the UI calls in between throws and the catch falls
                        // through.
                        retvalue = true;
                        if (passwordclientcertificate.IsVisible)
                        {
                            // The label is made visible only when this box's border is not yet
                            // red; its colour and message are rewritten on every pass.
                            if (!passwordclientcertificate.BorderBrush.Equals(Brushes.Red))
                            {
                                lblwlanpassword3warning.Visibility = Visibility.Visible;
                            }
                            lblwlanpassword3warning.Foreground = Brushes.Red;
                            lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordNotBlank");
                            passwordclientcertificate.BorderBrush = Brushes.Red;
                        }
                        if (txtwlanpassword.IsVisible)
                        {
                            if (!txtwlanpassword.BorderBrush.Equals(Brushes.Red))
                            {
                                lblwlanpassword3warning.Visibility = Visibility.Visible;
                            }
                            lblwlanpassword3warning.Foreground = Brushes.Red;
                            lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordNotBlank");
                            txtwlanpassword.BorderBrush = Brushes.Red;
                        }
                        if (txtwlanpassword1.IsVisible)
                        {
                            // txtwlanpassword1 reports through its own label, which is shown here
                            // without checking the border first, and it takes focus before its
                            // border is tested.
                            lblwlanpassword6warning.Visibility = Visibility.Visible;
                            lblwlanpassword6warning.Foreground = Brushes.Red;
                            lblwlanpassword6warning.Content = Global.rmLookup.GetString("WLANPasswordNotBlank");
                            txtwlanpassword1.Focus();
                            if (!txtwlanpassword1.BorderBrush.Equals(Brushes.Red))
                            {
                                txtwlanpassword1.BorderBrush = Brushes.Red;
                            }
                        }
                        if (txtwlanpassword2.IsVisible)
                        {
                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                            lblwlanpassword3warning.Foreground = Brushes.Red;
                            lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordNotBlank");
                            txtwlanpassword2.Focus();
                            txtwlanpassword2.Focus();
                            if (!txtwlanpassword2.BorderBrush.Equals(Brushes.Red))
                            {
                                txtwlanpassword2.BorderBrush = Brushes.Red;
                            }
                        }
                        retvalue = false;
                    }
                    else if (inputString.Length < Global.PASSWORDMIN_LENGTH && !inputString.Equals(string.Empty))
                    {
                        // Nothing is decorated unless at least one of the four boxes holds text;
                        // the result is false either way.
                        if (((passwordclientcertificate.Password.Length > 0) || (txtwlanpassword.Password.Length > 0) || (txtwlanpassword1.Password.Length > 0) || (txtwlanpassword2.Password.Length > 0)))
                        {
                            if (passwordclientcertificate.IsVisible)
                            {
                                // The box's own Password is measured untrimmed, while inputString
                                // was trimmed by the caller, so the two lengths can differ when
                                // the text has surrounding spaces.
                                if (((passwordclientcertificate.Password.Length > 0) && (passwordclientcertificate.Password.Length < Global.PASSWORDMIN_LENGTH)))
                                {
                                    passwordclientcertificate.Focus();
                                    if (!passwordclientcertificate.BorderBrush.Equals(Brushes.Red))
                                    {
                                        lblwlanpassword3warning.Visibility = Visibility.Visible;
                                    }
                                    lblwlanpassword3warning.Foreground = Brushes.Red;
                                    lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordMinLengthLimit");
                                    passwordclientcertificate.BorderBrush = Brushes.Red;
                                }
                            }
                            else if (txtwlanpassword.IsVisible)
                            {
                                if (((txtwlanpassword.Password.Length > 0) && (txtwlanpassword.Password.Length < Global.PASSWORDMIN_LENGTH)))
                                {
                                    txtwlanpassword.Focus();
                                    if (!txtwlanpassword.BorderBrush.Equals(Brushes.Red))
                                    {
                                        lblwlanpassword3warning.Visibility = Visibility.Visible;
                                    }
                                    lblwlanpassword3warning.Foreground = Brushes.Red;
                                    lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordMinLengthLimit");
                                    txtwlanpassword.BorderBrush = Brushes.Red;
                                }
                            }
                            else if (txtwlanpassword1.IsVisible)
                            {
                                if (((txtwlanpassword1.Password.Length > 0) && (txtwlanpassword1.Password.Length < Global.PASSWORDMIN_LENGTH)))
                                {
                                    if (!txtwlanpassword1.BorderBrush.Equals(Brushes.Red))
                                    {
                                        lblwlanpassword6warning.Visibility = Visibility.Visible;
                                    }
                                    lblwlanpassword6warning.Foreground = Brushes.Red;
                                    lblwlanpassword6warning.Content = Global.rmLookup.GetString("WLANPasswordMinLengthLimit");
                                    txtwlanpassword1.BorderBrush = Brushes.Red;
                                    txtwlanpassword1.Focus();
                                }
                            }
                            else if (txtwlanpassword2.IsVisible)
                            {
                                if (((txtwlanpassword2.Password.Length > 0) && (txtwlanpassword2.Password.Length < Global.PASSWORDMIN_LENGTH)))
                                {
                                    txtwlanpassword2.Focus();
                                    if (!txtwlanpassword2.BorderBrush.Equals(Brushes.Red))
                                    {
                                        lblwlanpassword3warning.Visibility = Visibility.Visible;
                                    }
                                    lblwlanpassword3warning.Foreground = Brushes.Red;
                                    lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordMinLengthLimit");
                                    txtwlanpassword2.BorderBrush = Brushes.Red;
                                }
                            }
                        }
                        // False is returned even when the chain above flagged no box.
                        retvalue = false;
                    }
                    else
                    {
                        // Input exactly at either maximum length returns true at once and never
                        // reaches the IsValidPassword test. The message uses red text, but the
                        // border is set to Silver, so this is a notice rather than a rejection.
                        if ((inputString.Length == Global.WLANPASSWORDMAX_LENGTH || inputString.Length == Global.WLANSecPSKPASSWORDMAX_LENGTH) && !inputString.Equals(string.Empty))
                        {
                            // propertyName is set by the change handlers; when it is empty the
                            // warnings are skipped, but true is still returned.
                            if (!propertyName.Equals(string.Empty))
                            {
                                if (passwordclientcertificate.IsVisible)
                                {
                                    // txtwlanpassword1 is compared with
                                    // WLANSecPSKPASSWORDMAX_LENGTH and the other three boxes with
                                    // WLANPASSWORDMAX_LENGTH. A box whose length equals the other
                                    // limit gets no label.
                                    if (((passwordclientcertificate.Password.Length > 0) && (passwordclientcertificate.Password.Length == Global.WLANPASSWORDMAX_LENGTH)))
                                    {
                                        passwordclientcertificate.Focus();
                                        if (!passwordclientcertificate.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Red;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WlanMaxLengthLimit");
                                        passwordclientcertificate.BorderBrush = Brushes.Silver;
                                    }
                                }
                                else if (txtwlanpassword.IsVisible)
                                {
                                    if (((txtwlanpassword.Password.Length > 0) && (txtwlanpassword.Password.Length == Global.WLANPASSWORDMAX_LENGTH)))
                                    {
                                        txtwlanpassword.Focus();
                                        if (!txtwlanpassword.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Red;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WlanMaxLengthLimit");
                                        txtwlanpassword.BorderBrush = Brushes.Silver;
                                    }
                                }
                                else if (txtwlanpassword1.IsVisible)
                                {
                                    if (((txtwlanpassword1.Password.Length > 0) && (txtwlanpassword1.Password.Length == Global.WLANSecPSKPASSWORDMAX_LENGTH)))
                                    {
                                        txtwlanpassword1.Focus();
                                        if (!txtwlanpassword1.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword6warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword6warning.Foreground = Brushes.Red;
                                        lblwlanpassword6warning.Content = Global.rmLookup.GetString("WlanSecPSKMaxLengthLimit");
                                        txtwlanpassword1.BorderBrush = Brushes.Silver;
                                    }
                                }
                                else if (txtwlanpassword2.IsVisible)
                                {
                                    if (((txtwlanpassword2.Password.Length > 0) && (txtwlanpassword2.Password.Length == Global.WLANPASSWORDMAX_LENGTH)))
                                    {
                                        txtwlanpassword2.Focus();
                                        if (!txtwlanpassword2.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Red;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WlanMaxLengthLimit");
                                        txtwlanpassword2.BorderBrush = Brushes.Silver;
                                    }
                                }
                                // Both paths of the maximum-length case report success.
                                retvalue = true;
                            }
                            else
                            { retvalue = true; }
                            return retvalue;
                        }
                        else if (!IsValidPassword(inputString) && !inputString.Equals(string.Empty))
                        {
                            if (passwordclientcertificate.IsVisible && passwordclientcertificate.Password.Length > 0 && !IsValidPassword(passwordclientcertificate.Password.Trim()))
                            {
                                passwordclientcertificate.Focus();
                                if (!passwordclientcertificate.BorderBrush.Equals(Brushes.Red))
                                {
                                    lblwlanpassword3warning.Visibility = Visibility.Visible;
                                }
                                lblwlanpassword3warning.Foreground = Brushes.Red;
                                lblwlanpassword3warning.Content = Global.rmLookup.GetString("Passwordrquirement");
                                passwordclientcertificate.BorderBrush = Brushes.Red;
                            }

                            if (txtwlanpassword.IsVisible && txtwlanpassword.Password.Length > 0 && !IsValidPassword(txtwlanpassword.Password.Trim()))
                            {
                                txtwlanpassword.Focus();
                                if (!txtwlanpassword.BorderBrush.Equals(Brushes.Red))
                                {
                                    lblwlanpassword3warning.Visibility = Visibility.Visible;
                                }
                                lblwlanpassword3warning.Foreground = Brushes.Red;
                                lblwlanpassword3warning.Content = Global.rmLookup.GetString("Passwordrquirement");
                                txtwlanpassword.BorderBrush = Brushes.Red;
                            }

                            if (txtwlanpassword1.IsVisible && txtwlanpassword1.Password.Length > 0 && !IsValidPassword(txtwlanpassword1.Password.Trim()))
                            {
                                txtwlanpassword1.Focus();
                                if (!txtwlanpassword1.BorderBrush.Equals(Brushes.Red))
                                {
                                    lblwlanpassword6warning.Visibility = Visibility.Visible;
                                }
                                lblwlanpassword6warning.Foreground = Brushes.Red;
                                lblwlanpassword6warning.Content = Global.rmLookup.GetString("Passwordrquirement");
                                txtwlanpassword1.BorderBrush = Brushes.Red;
                            }

                            if (txtwlanpassword2.IsVisible && txtwlanpassword2.Password.Length > 0 && !IsValidPassword(txtwlanpassword2.Password.Trim()))
                            {
                                txtwlanpassword2.Focus();
                                if (!txtwlanpassword2.BorderBrush.Equals(Brushes.Red))
                                {
                                    lblwlanpassword3warning.Visibility = Visibility.Visible;
                                }
                                lblwlanpassword3warning.Foreground = Brushes.Red;
                                lblwlanpassword3warning.Content = Global.rmLookup.GetString("Passwordrquirement");
                                txtwlanpassword2.BorderBrush = Brushes.Red;
                            }
                            // Any input reaching this branch is rejected, even if no visible box
                            // was itself flagged.
                            retvalue = false;
                        }
                        else
                        {
                            // The input is valid but shorter than PASSWORD_RECOMMENDED_LENGTH. The
                            // first visible box in the usual order that is also short gets an
                            // orange warning. Only the certificate box and txtwlanpassword get a
                            // yellow border; txtwlanpassword1 and txtwlanpassword2 keep whatever
                            // border they had.
                            if (inputString.Length < Global.PASSWORD_RECOMMENDED_LENGTH)
                            {
                                if (passwordclientcertificate.IsVisible)
                                {
                                    if (((passwordclientcertificate.Password.Length > 0) && ((passwordclientcertificate.Password.Length < Global.PASSWORD_RECOMMENDED_LENGTH))))
                                    {
                                        passwordclientcertificate.Focus();
                                        if (!passwordclientcertificate.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Orange;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordWarningLength");
                                        passwordclientcertificate.BorderBrush = Brushes.Yellow;
                                    }
                                }
                                else if (txtwlanpassword.IsVisible)
                                {
                                    if (((txtwlanpassword.Password.Length > 0) && ((txtwlanpassword.Password.Length < Global.PASSWORD_RECOMMENDED_LENGTH))))
                                    {
                                        txtwlanpassword.Focus();
                                        if (!txtwlanpassword.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Orange;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordWarningLength");
                                        txtwlanpassword.BorderBrush = Brushes.Yellow;
                                    }
                                }
                                else if (txtwlanpassword1.IsVisible)
                                {
                                    if (((txtwlanpassword1.Password.Length > 0) && ((txtwlanpassword1.Password.Length < Global.PASSWORD_RECOMMENDED_LENGTH))))
                                    {
                                        // As in the other branches, the label is made visible only
                                        // when the border is not already red.
                                        if (!txtwlanpassword1.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword6warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword6warning.Foreground = Brushes.Orange;
                                        lblwlanpassword6warning.Content = Global.rmLookup.GetString("WLANPasswordWarningLength");
                                        txtwlanpassword1.Focus();
                                    }
                                }
                                else if (txtwlanpassword2.IsVisible)
                                {
                                    if (((txtwlanpassword2.Password.Length > 0) && ((txtwlanpassword2.Password.Length < Global.PASSWORD_RECOMMENDED_LENGTH))))
                                    {
                                        txtwlanpassword2.Focus();
                                        if (!txtwlanpassword2.BorderBrush.Equals(Brushes.Red))
                                        {
                                            lblwlanpassword3warning.Visibility = Visibility.Visible;
                                        }
                                        lblwlanpassword3warning.Foreground = Brushes.Orange;
                                        lblwlanpassword3warning.Content = Global.rmLookup.GetString("WLANPasswordWarningLength");
                                    }
                                }
                            }
                            else
                            {
                                // At or above the recommended length, both labels are hidden and
                                // all four borders are reset to Silver. In ValidatePassword this
                                // is the only step that clears earlier red or yellow marks.
                                lblwlanpassword3warning.Visibility = Visibility.Hidden;
                                lblwlanpassword6warning.Visibility = Visibility.Hidden;
                                passwordclientcertificate.BorderBrush = System.Windows.Media.Brushes.Silver;
                                txtwlanpassword.BorderBrush = System.Windows.Media.Brushes.Silver;
                                txtwlanpassword1.BorderBrush = System.Windows.Media.Brushes.Silver;
                                txtwlanpassword2.BorderBrush = System.Windows.Media.Brushes.Silver;
                            }

                            // The recommended-length warning and the clean path both count as a
                            // valid password.
                            retvalue = true;
                        }
                    }
                    return retvalue;
                }
            }
            catch (Exception err)
            {
                // Only the exception message is logged, and the method falls through to return
                // retvalue as it was last assigned.
                Log.WriteExceptionLog("Exception :" + err.Message);
            }

            return retvalue;
        }

        /// <summary>
        /// Succeeds when the text contains at least eight consecutive characters other than a
        /// newline, because "." excludes '\n' by default and Match searches anywhere in the string.
        /// For example, "abcdefg" (7) fails, "abcdefgh" (8) passes, and "abcd\nefgh" fails even
        /// though it has 9 characters. A null argument makes Match throw ArgumentNullException.
        /// </summary>
        public static bool IsValidPassword(string plainText)
        {
            Regex checkPass = new Regex(".{8,}");
            return checkPass.Match(plainText).Success;
        }
        /// <summary>
        /// While isChangeevent is false, edits are ignored, with no validation and no
        /// Checkinginputschanges call. Otherwise the sender is cast to TextBox, so this handler
        /// must be attached only to a TextBox or the cast throws InvalidCastException.
        /// </summary>
        private void Txtwlanusername_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.isChangeevent)
            {
                this.propertyName = ((TextBox)sender).Name.ToString();
                ValidateUsername(txtwlanusername.Text.Trim(), 1);
                Checkinginputschanges();
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one leaves propertyName unchanged.
        /// </summary>
        private void Txtssid_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.isChangeevent)
            {
                ValidateSSID();
                Checkinginputschanges();
            }
        }
        /// <summary>
        /// A blank SSID gets the "SSIDNotBlank" message; otherwise the trimmed text must fit in 32
        /// bytes of UTF-8. Both failures show lblssidwarning, set a red border and move focus to
        /// txtssid. Success hides the warning and resets the border to Silver. Nothing is returned,
        /// so callers see the result only through the control state.
        /// </summary>
        private void ValidateSSID()
        {
            try
            {
                // Blankness is tested on the untrimmed text, while the byte count below uses the
                // trimmed text.
                if (!txtssid.Text.Equals(string.Empty))
                {
                    Encoding ascii = Encoding.ASCII;
                    string result = ascii.GetString(ascii.GetBytes(txtssid.Text.Trim()));
                    // The limit counts UTF-8 bytes, not characters. Thirty-two ASCII letters give
                    // 32 bytes and pass, while 11 characters that each encode to 3 bytes give 33
                    // bytes and fail.
                    if (Encoding.UTF8.GetByteCount(txtssid.Text.Trim()) <= 32)
                    {
                        lblssidwarning.Visibility = Visibility.Hidden;
                        txtssid.BorderBrush = System.Windows.Media.Brushes.Silver;
                    }
                    else
                    {
                        lblssidwarning.Visibility = Visibility.Visible;
                        lblssidwarning.Content = Global.rmLookup.GetString("SSIDlengthError");
                        txtssid.BorderBrush = Brushes.Red;
                        txtssid.Focus();
                        return;
                    }
                }
                else
                {
                    lblssidwarning.Visibility = Visibility.Visible;
                    lblssidwarning.Content = Global.rmLookup.GetString("SSIDNotBlank");
                    txtssid.BorderBrush = Brushes.Red;
                    txtssid.Focus();
                }
            }
            catch (Exception err)
            {
                // Only the exception message is logged, and the controls keep whatever state was
                // set before the failure.
                Log.WriteExceptionLog("Exception :" + err.Message);
            }
        }

        /// <summary>
        /// The trimmed text of txtwlanpassword1 is validated. The sender's control name goes into
        /// propertyName first because the maximum-length branch of ValidatePassword skips its
        /// warnings when propertyName is empty.
        /// </summary>
        private void Txtwlanpassword1_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.isChangeevent)
            {
                this.propertyName = ((PasswordBox)sender).Name.ToString();
                ValidatePassword(txtwlanpassword1.Password.Trim(), 2);
                Checkinginputschanges();
            }
        }

        private void Txtwlanpassword2_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.isChangeevent)
            {
                // The sender is cast to PasswordBox, so this handler must be attached only to a
                // PasswordBox or the cast throws InvalidCastException.
                this.propertyName = ((System.Windows.Controls.PasswordBox)sender).Name.ToString();
                ValidatePassword(txtwlanpassword2.Password.Trim(), 2);
                Checkinginputschanges();
            }
        }

        private void Txtusername2_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.isChangeevent)
            {
                // Mirrors the txtwlanusername handler for txtusername2, also passing id 1.
                this.propertyName = ((TextBox)sender).Name.ToString();
                ValidateUsername(txtusername2.Text.Trim(), 1);
                Checkinginputschanges();
            }
        }

        /// <summary>
        /// Returns true only when all of these hold: the mode is not Edit, exactly two entries in
        /// Global.provisioningData.wifiDetails have profile.Type 1, 3 or 4, and
        /// securitytype_combobox's selected index is one of those same three numbers. For example,
        /// existing types {1, 4, 2} give a count of 2, so index 3 returns true and index 2 returns
        /// false.
        /// </summary>
        private bool ValidatingEnterprisecount()
        {
            bool status = false;
            try
            {
                // In Edit mode the count is never taken and the result is false.
                if (Global.Selectionmode == "Edit")
                {
                    return false;
                }
                int wifiCount = 0;

                foreach (WifiDetails item in Global.provisioningData.wifiDetails)
                {
                    if (item.profile.Type == 1 || item.profile.Type == 3 || item.profile.Type == 4)
                    {
                        wifiCount++;
                    }
                }
                // The test is for exactly two. Three or more matching profiles give false, the
                // same result as zero or one.
                if (wifiCount == 2)
                {
                    if (securitytype_combobox.SelectedIndex == 1 || securitytype_combobox.SelectedIndex == 3 || securitytype_combobox.SelectedIndex == 4)
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                }
                else
                {
                    status = false;
                }
            }
            catch (Exception err)
            {
                // An exception, for example from a null list or profile, is logged, and status is
                // returned still holding false.
                Log.WriteExceptionLog("Exception :" + err.Message);
            }
            return status;
        }
    }
}
