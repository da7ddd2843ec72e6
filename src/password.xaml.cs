/*
 * Handles part of the AddWiFi window's credential input: it checks username and identity lengths,
 * lets the user pick certificate and key files, and reacts to password edits. ValidateUsername
 * shows its verdict on three text boxes through border colour, focus and one shared warning label,
 * and it returns whether the length passes. The three file-picker handlers share the lastPath
 * field and remember each chosen path in Global for the next dialog. Each accepted file choice and
 * each password edit ends with a call to Checkinginputschanges. The password handler for
 * txtwlanpassword sets propertyName, and ValidateUsername's maximum-length notice runs only when
 * that value is not empty.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace RenteVik
{
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Sorts inputString into one of four length cases: empty, below Global.USERNAMEMIN_LENGTH,
        /// exactly Global.USERNAMEPASSWORDMAX_LENGTH, or any other length. It marks whichever of
        /// the three boxes (txtwlanusername, txtusername2, txtwlanidentity) are visible and
        /// affected, and returns true only for the last two cases.
        /// </summary>
        private bool ValidateUsername(string inputString, int id)
        {
            Log.Info("Validating WiFi details.");
            // Starts as false, so an id other than 1, or an exception part way through, returns
            // false.
            bool result = false;
            try
            {
                // Only id 1 is handled; any other id leaves every control untouched.
                if (id == 1)
                {
                    // Each visible box is marked in turn, so when several are visible the last one
                    // processed sets the label text and keeps focus. The identity message
                    // therefore replaces the username message.
                    if (inputString.Equals(string.Empty))
                    {
                        if (txtwlanusername.IsVisible)
                        {
                            // The label is only made visible when the box is not already red, but
                            // its text is rewritten on every call.
                            if (!txtwlanusername.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                            {
                                lblwlanpassword5warning.Visibility = Visibility.Visible;
                            }

                            lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameNotBlank");
                            txtwlanusername.BorderBrush = System.Windows.Media.Brushes.Red;
                            txtwlanusername.Focus();
                        }

                        if (txtusername2.IsVisible)
                        {
                            if (!txtusername2.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                            {
                                lblwlanpassword5warning.Visibility = Visibility.Visible;
                            }

                            lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameNotBlank");
                            txtusername2.BorderBrush = System.Windows.Media.Brushes.Red;
                            txtusername2.Focus();
                        }

                        if (txtwlanidentity.IsVisible)
                        {
                            if (!txtwlanidentity.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                            {
                                lblwlanpassword5warning.Visibility = Visibility.Visible;
                            }

                            lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANIdentityNotBlank");
                            txtwlanidentity.BorderBrush = System.Windows.Media.Brushes.Red;
                            txtwlanidentity.Focus();
                        }

                        result = false;
                    }
                    else if (inputString.Length < Global.USERNAMEMIN_LENGTH)
                    {
                        // These checks read each control's own Text, not inputString. A box is
                        // flagged only if it is visible, non-empty and shorter than the minimum.
                        // For example, with a minimum of 3, a box holding "ab" turns red while an
                        // empty box is left alone.
                        if (txtwlanusername.Text.Length > 0 || txtusername2.Text.Length > 0 || txtwlanidentity.Text.Length > 0)
                        {
                            if (txtwlanusername.IsVisible && txtwlanusername.Text.Length > 0 && txtwlanusername.Text.Length < Global.USERNAMEMIN_LENGTH)
                            {
                                if (!txtwlanusername.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                {
                                    lblwlanpassword5warning.Visibility = Visibility.Visible;
                                }

                                lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameMinLengthLimit");
                                txtwlanusername.BorderBrush = System.Windows.Media.Brushes.Red;
                                txtwlanusername.Focus();
                            }

                            if (txtusername2.IsVisible && txtusername2.Text.Length > 0 && txtusername2.Text.Length < Global.USERNAMEMIN_LENGTH)
                            {
                                if (!txtusername2.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                {
                                    lblwlanpassword5warning.Visibility = Visibility.Visible;
                                }

                                lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameMinLengthLimit");
                                txtusername2.BorderBrush = System.Windows.Media.Brushes.Red;
                                txtusername2.Focus();
                            }

                            if (txtwlanidentity.IsVisible && txtwlanidentity.Text.Length > 0 && txtwlanidentity.Text.Length < Global.USERNAMEMIN_LENGTH)
                            {
                                if (!txtwlanidentity.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                {
                                    lblwlanpassword5warning.Visibility = Visibility.Visible;
                                }

                                lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANIdentityMinLengthLimit1");
                                txtwlanidentity.BorderBrush = System.Windows.Media.Brushes.Red;
                                txtwlanidentity.Focus();
                            }
                        }

                        // A short input fails even when no box has text, and in that case nothing
                        // is marked.
                        result = false;
                    }
                    else if (inputString.Length == Global.USERNAMEPASSWORDMAX_LENGTH)
                    {
                        // Reaching exactly the maximum length counts as valid and returns true
                        // below, but a notice is still shown. The border is set to Silver rather
                        // than red, so it reads as information and not as an error.
                        if (txtwlanusername.Text.Length > 0 || txtusername2.Text.Length > 0 || txtwlanidentity.Text.Length > 0)
                        {
                            // propertyName is set by Txtwlanpassword_PasswordChanged. While it is
                            // empty, the maximum-length notice is skipped, but the result is still
                            // true.
                            if (!propertyName.Equals(string.Empty))
                            {
                                if (txtwlanusername.IsVisible && txtwlanusername.Text.Length > 0 && txtwlanusername.Text.Length == Global.USERNAMEPASSWORDMAX_LENGTH)
                                {
                                    if (!txtwlanusername.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                    {
                                        lblwlanpassword5warning.Visibility = Visibility.Visible;
                                    }

                                    lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameMaxLengthLimit");
                                    txtwlanusername.BorderBrush = System.Windows.Media.Brushes.Silver;
                                    txtwlanusername.Focus();
                                }

                                if (txtusername2.IsVisible && txtusername2.Text.Length > 0 && txtusername2.Text.Length == Global.USERNAMEPASSWORDMAX_LENGTH)
                                {
                                    if (!txtusername2.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                    {
                                        lblwlanpassword5warning.Visibility = Visibility.Visible;
                                    }

                                    lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANUsernameMaxLengthLimit");
                                    txtusername2.BorderBrush = System.Windows.Media.Brushes.Silver;
                                    txtusername2.Focus();
                                }

                                if (txtwlanidentity.IsVisible && txtwlanidentity.Text.Length > 0 && txtwlanidentity.Text.Length == Global.USERNAMEPASSWORDMAX_LENGTH)
                                {
                                    if (!txtwlanidentity.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                                    {
                                        lblwlanpassword5warning.Visibility = Visibility.Visible;
                                    }

                                    lblwlanpassword5warning.Content = Global.rmLookup.GetString("WLANIdentityMaxLengthLimit1");
                                    txtwlanidentity.BorderBrush = System.Windows.Media.Brushes.Silver;
                                    txtwlanidentity.Focus();
                                }
                            }
                        }

                        result = true;
                    }
                    else
                    {
                        // Any other length, including one above the maximum, clears the warning
                        // and resets all three borders, not only the box being checked.
                        lblwlanpassword5warning.Visibility = Visibility.Collapsed;
                        txtwlanusername.BorderBrush = System.Windows.Media.Brushes.Silver;
                        txtusername2.BorderBrush = System.Windows.Media.Brushes.Silver;
                        txtwlanidentity.BorderBrush = System.Windows.Media.Brushes.Silver;
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and result stays false. A null inputString, for
                // example, throws at Equals and ends here.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Lets the user pick a CA certificate, accepting only a .pem path into txtcacertificate.
        /// </summary>
        private void Btncacerificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Filter = "pem files (*.pem)|*.pem";
                // lastPath is a field shared by all three file handlers and is overwritten on each
                // click.
                lastPath = Global.LastCACertificatePath;
                // The dialog opens at the last remembered CA path, or at Global.pathToFile if none
                // is remembered.
                if (!lastPath.Equals(string.Empty))
                {
                    fileDialog.InitialDirectory = lastPath;
                }
                else
                {
                    fileDialog.InitialDirectory = Global.pathToFile;
                }

                // The ShowDialog result is ignored. A cancelled dialog leaves FileName empty, so
                // the next check skips all updates.
                fileDialog.ShowDialog();
                if (!fileDialog.FileName.Equals(string.Empty))
                {
                    // The text is cleared before the extension check, so choosing a wrong file
                    // leaves this field blank. The client certificate and key handlers keep their
                    // old text instead.
                    txtcacertificate.Text = string.Empty;
                    // ToLower makes the check case-insensitive, so "ca.PEM" is accepted. The check
                    // covers names typed past the dialog filter.
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".pem")
                    {
                        // The full path goes into the box and into Global, so the next dialog can
                        // open from it, and then Checkinginputschanges is called.
                        txtcacertificate.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        Global.LastCACertificatePath = txtcacertificate.Text;
                        Checkinginputschanges();
                    }
                    else
                    {
                        // On a wrong extension, a warning box is shown, focus returns to the field
                        // and its border turns red.
                        MessageBox.Show(Global.rmLookup.GetString("war_ValidpemFile"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtcacertificate.Focus();
                        txtcacertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same flow as the CA button, but remembers the path in
        /// Global.LastWLANClientCertificatePath and does not clear the box first.
        /// </summary>
        private void Btnclientcertificate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Filter = "pem files (*.pem)|*.pem";
                lastPath = Global.LastWLANClientCertificatePath;
                if (!lastPath.Equals(string.Empty))
                {
                    fileDialog.InitialDirectory = lastPath;
                }
                else
                {
                    fileDialog.InitialDirectory = Global.pathToFile;
                }

                fileDialog.ShowDialog();
                if (!fileDialog.FileName.Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".pem")
                    {
                        txtclientcertificate.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        Global.LastWLANClientCertificatePath = txtclientcertificate.Text;
                        Checkinginputschanges();
                    }
                    else
                    {
                        MessageBox.Show(Global.rmLookup.GetString("war_ValidpemFile"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtclientcertificate.Focus();
                        txtclientcertificate.BorderBrush = System.Windows.Media.Brushes.Red;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same flow for the client private key, accepting only the .key extension and
        /// remembering the path in Global.LastWLANPrivatekeyPath.
        /// </summary>
        private void Btnclientprivatekey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                // Reset runs on a freshly created dialog, and the filter is assigned after
                // InitialDirectory. Both are set before ShowDialog, so this order has no effect.
                fileDialog.Reset();
                lastPath = Global.LastWLANPrivatekeyPath;
                if (!lastPath.Equals(string.Empty))
                {
                    fileDialog.InitialDirectory = lastPath;
                }
                else
                {
                    fileDialog.InitialDirectory = Global.pathToFile;
                }

                fileDialog.Filter = "key files (*.key)|*.key";
                fileDialog.ShowDialog();
                if (!fileDialog.FileName.Equals(string.Empty))
                {
                    if (System.IO.Path.GetExtension(fileDialog.FileName).ToLower() == ".key")
                    {
                        txtclientprivatekey.Text = System.IO.Path.GetFullPath(fileDialog.FileName);
                        Global.LastWLANPrivatekeyPath = txtclientprivatekey.Text;
                        Checkinginputschanges();
                    }
                    else
                    {
                        MessageBox.Show(Global.rmLookup.GetString("war_ValidkeyFile"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtclientprivatekey.Focus();
                        txtclientprivatekey.BorderBrush = System.Windows.Media.Brushes.Red;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing while isChangeevent is false. Otherwise it validates and then refreshes the
        /// change state.
        /// </summary>
        private void Passwordclientcertificate_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (isChangeevent)
            {
                // The password is trimmed before validation, so leading or trailing spaces do not
                // count toward its length.
                ValidatePassword(passwordclientcertificate.Password.Trim(), 2);
                Checkinginputschanges();
            }
        }

        private void Txtwlanpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (isChangeevent)
            {
                // Records the sender's control name. ValidateUsername needs this to be non-empty
                // before it shows the maximum-length notice.
                propertyName = ((PasswordBox)sender).Name;
                ValidatePassword(txtwlanpassword.Password.Trim(), 2);
                Checkinginputschanges();
            }
        }
    }
}
