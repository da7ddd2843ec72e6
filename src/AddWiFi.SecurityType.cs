/*
 * Keeps the AddWiFi window's visible input fields in step with the chosen Wi-Fi security type and
 * EAP method, and swaps the manual TLS certificate fields for certificate auto-generation fields
 * when the toggle allows it. A security type change goes through UpdateWiFiUIControls. Indices 0
 * and 2 get the personal layout. Indices 1, 3 and 4 reload the EAP list and go through
 * EAPmethod_combobox_Selection, which picks the TTLS, TLS or PEAP layout. Every layout first
 * clears the inputs, sets a tab order and hides all fields, then shows only its own. The shared
 * isChangeevent flag is set false during these programmatic updates, and together with
 * IsWindowLoaded and tabcontrolselectionChanged it decides whether a SelectionChanged event
 * rebuilds the layout at all.
 */
using Microsoft.Win32;
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using Newtonsoft.Json;
using System.Diagnostics;

namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddWiFi.xaml
    /// </summary>
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Rebuilds the form when the security type changes. Indices 1, 3 and 4 are the types that
        /// take the EAP path in UpdateWiFiUIControls and are subject to the profile limit check.
        /// Indices 0 and 2 take the personal path.
        /// </summary>
        private void Securitytype_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log.Info("Wifi Security Type selection changed.");
            try
            {   
                if (IsWindowLoaded)
                {
                    // Once the window is loaded, every security type change resets the
                    // auto-generation toggle to off, so the new layout never starts in
                    // auto-generation mode.
                    TgleTLSAutoGeneration.IsChecked = false;
                }
                // When tabcontrolselectionChanged is set, the else branch only rebuilds the
                // layout. It skips the limit check, the SAE warning, the save button update and
                // Checkinginputschanges.
                if (!tabcontrolselectionChanged)
                {
                    if (isChangeevent == true && IsWindowLoaded == true)
                    {
                        // The limit check applies to new profiles and to edits of a profile whose
                        // selectedProfiletype is 0. Other edits may switch to an EAP type without
                        // it.
                        if (Global.Selectionmode == "New" || (Global.Selectionmode == "Edit" && selectedProfiletype == 0))
                        {
                            if ((securitytype_combobox.SelectedIndex == 1) ||
                                (securitytype_combobox.SelectedIndex == 3) ||
                                (securitytype_combobox.SelectedIndex == 4))
                            {
                                // If ValidatingEnterprisecount reports the limit reached, the user
                                // is told, save is disabled and the method returns before any
                                // field changes. The combo box then shows the new index while the
                                // form keeps the previous layout.
                                if (ValidatingEnterprisecount() == true)
                                {
                                    MessageBox.Show(Global.rmLookup.GetString("MaxWifiProfiles_limit"), Global.APPNAME,
                                        MessageBoxButton.OK, MessageBoxImage.Information);

                                    btnsave.IsEnabled = false;
                                    // isChangeevent is left true so the next selection made by the
                                    // user is still handled.
                                    isChangeevent = true;
                                    return;
                                }
                            }
                        }

                        // Only index 2 (WPA3-SAE, per the inline comment) shows its warning label.
                        // Every other index hides it again.
                        if (securitytype_combobox.SelectedIndex == 2)///for wpa3-sae
                            lblwap3sae_frg_warning.Visibility = Visibility.Visible;
                        else
                            lblwap3sae_frg_warning.Visibility = Visibility.Hidden;
                        
                        // Re-enables save, which a previous limit rejection may have disabled.
                        btnsave.IsEnabled = true;

                        Log.Debug("Selecting different security types");
                        // isChangeevent is false while the layout is rebuilt. UpdateWiFiUIControls
                        // sets EAPmethod_combobox.SelectedIndex, and the SelectionChanged this
                        // raises then fails its isChangeevent check instead of rebuilding the
                        // layout a second time. The flag is restored straight after.
                        isChangeevent = false;
                        UpdateWiFiUIControls();
                        isChangeevent = true;
                        // Runs only after the new layout is in place and isChangeevent is true
                        // again, so it sees the final state of the form.
                        Checkinginputschanges();
                        Log.Debug("Selected security type :" + securitytype_combobox.SelectedValue);
                    }

                }
                else
                {
                    // Same guarded rebuild as above, without the extra checks.
                    if (IsWindowLoaded && isChangeevent == true)
                    {
                        Log.Debug("Selecting different security types");
                        isChangeevent = false;
                        UpdateWiFiUIControls();
                        isChangeevent = true;
                        Log.Debug("Selected security type :" + securitytype_combobox.SelectedValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. Any visibility changes made before the
                // failure stay as they are, and the window remains open.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the layout for the current security type. Personal indices 0 and 2 clear inputs,
        /// use tab order 0, hide everything and show the passphrase fields. EAP indices 1, 3 and 4
        /// hand the layout to EAPmethod_combobox_Selection.
        /// </summary>
        private void UpdateWiFiUIControls()
        {
            if ((securitytype_combobox.SelectedIndex == 0) || (securitytype_combobox.SelectedIndex == 2))
            {
                ClearWLANInputs();
                SetTaborder(0);
                Hidecontrols();///Hides all controls, later bringup needed ones only
                ShowControlsPersonal();
            }
            else if ((securitytype_combobox.SelectedIndex == 1) || (securitytype_combobox.SelectedIndex == 3) || (securitytype_combobox.SelectedIndex == 4))
            {
                // LoadEAP runs before index 0 is selected, so the EAP method becomes the first
                // entry of the freshly loaded list.
                LoadEAP();
                ClearWLANInputs();
                SetTaborder(1);
                Hidecontrols();
                // The SelectionChanged this may raise is ignored while isChangeevent is false. The
                // direct call on the next line is what actually builds the EAP layout.
                EAPmethod_combobox.SelectedIndex = 0;
                EAPmethod_combobox_Selection();
            }
            // These three run after the type-specific layout for every index, including any index
            // outside 0 to 4, for which they are the only work done.
            LoadGroupMgmt();
            LoadPairwise();
            ResetAdvancedSettings();
            
        }
        /// <summary>
        /// EAPmethod combobox selection 
        /// </summary>
        private void EAPmethod_combobox_Selection()
        {
            // For security types 1 and 3, the EAP method index selects the layout and tab order: 0
            // gives TTLS with tab order 0, 1 gives TLS with tab order 2, and 2 gives PEAP with tab
            // order 3. Any other combination leaves the form unchanged. For example, type 3 with
            // EAP index 2 clears, hides and shows the PEAP fields.
            if ((securitytype_combobox.SelectedIndex == 1) || (securitytype_combobox.SelectedIndex == 3))
            {
                if (EAPmethod_combobox.SelectedIndex == 0)
                {
                    // The TTLS branch hides controls before setting tab order, while the other
                    // branches set tab order first. Each branch still ends with the show call
                    // after Hidecontrols.
                    ClearWLANInputs();
                    Hidecontrols();
                    SetTaborder(0);
                    ShowControlsTTLS();
                }
                else if (EAPmethod_combobox.SelectedIndex == 1)
                {
                
                    ClearWLANInputs();
                    SetTaborder(2);
                    Hidecontrols();
                    ShowControlsTLS();
                }
                else if (EAPmethod_combobox.SelectedIndex == 2)
                {
                
                    ClearWLANInputs();
                    SetTaborder(3);
                    Hidecontrols();
                    ShowControlsPEAPV0();
                }

            }
            else if (securitytype_combobox.SelectedIndex == 4)
            {


                // Security type 4 ignores EAPmethod_combobox.SelectedIndex and always gets the TLS
                // fields with tab order 2.
                ClearWLANInputs();
                SetTaborder(2);
                Hidecontrols();
                ShowControlsTLS();
            }
        }
        /// <summary>
        /// To show Peap supported parameters
        /// </summary>
        private void ShowControlsPEAPV0()
        {
            // Expects Hidecontrols to have run first, so only the PEAP fields are turned on: EAP
            // method, root certificate, SSID, and the second username and password pair.
            Log.Info("Showing Peap controls for WiFi.");
            //Label
            lbleapmethod.Visibility = Visibility.Visible;
            EAPmethod_combobox.Visibility = Visibility.Visible;
            lblrootcertificate.Visibility = Visibility.Visible;
            txtcacertificate.Visibility = Visibility.Visible;
            btncacerificate.Visibility = Visibility.Visible;
            //Label
            lblssid.Visibility = Visibility.Visible;
            txtssid.Visibility = Visibility.Visible;
            lblusername2.Visibility = Visibility.Visible;
            txtusername2.Visibility = Visibility.Visible;
            lblwlanpassword2.Visibility = Visibility.Visible;
            // The password warning is hidden here, so a switch into PEAP never shows a stale
            // warning.
            lblwlanpassword4warning.Visibility = Visibility.Hidden;
            txtwlanpassword2.Visibility = Visibility.Visible;
            lblstarmark1.Visibility = Visibility.Hidden;
            lblstarmark2.Visibility = Visibility.Hidden;
            lblstarmark4.Visibility = Visibility.Visible;
            lblstarmark3.Visibility = Visibility.Visible;
            btnimage2.Visibility = Visibility.Visible;
            // PEAP has no client certificate rows, so the root certificate label, box and button
            // move up to top margins 4 and 28. Hidecontrols does not reset margins, which is why
            // TLS and TTLS set them back to 72 and 99 themselves.
            lblrootcertificate.Margin = new System.Windows.Thickness(316, 4, 0, 0);
            txtcacertificate.Margin = new System.Windows.Thickness(317, 28, 0, 0);
            btncacerificate.Margin = new System.Windows.Thickness(610, 28, 0, 0);
        }
        /// <summary>
        /// To Show Tls Supported parameters
        /// </summary>
        private void ShowControlsTLS()
        {
            // TLS shows root, client certificate and private key fields plus the identity box, but
            // no username or password.
            Log.Info("Showing TLS controls for WiFi");
            lbleapmethod.Visibility = Visibility.Visible;
            EAPmethod_combobox.Visibility = Visibility.Visible;
            lblrootcertificate.Visibility = Visibility.Visible;
            txtcacertificate.Visibility = Visibility.Visible;
            btncacerificate.Visibility = Visibility.Visible;
            lblclientcertificate.Visibility = Visibility.Visible;
            txtclientcertificate.Visibility = Visibility.Visible;
            btnclientcertificate.Visibility = Visibility.Visible;
            lblclientprivatekey.Visibility = Visibility.Visible;
            txtclientprivatekey.Visibility = Visibility.Visible;
            lblssid.Visibility = Visibility.Visible;
            txtssid.Visibility = Visibility.Visible;
            btnprivatekey.Visibility = Visibility.Visible;
            lblstarmark1.Visibility = Visibility.Visible;
            lblstarmark2.Visibility = Visibility.Visible;
            lblstarmarkIdentity.Visibility = Visibility.Visible;
            lblstarmark4.Visibility = Visibility.Hidden;
            txtwlanidentity.Visibility = Visibility.Visible;
            lblwlanidentity.Visibility = Visibility.Visible;
            // TLS is the only layout that shows the auto-generation toggle. Its Checked and
            // Unchecked handlers swap these certificate fields for the auto-generation fields.
            TgleTLSAutoGeneration.Visibility = Visibility.Visible;
            lblTLSAutoGeneration.Visibility = Visibility.Visible;

            // Restores the lower position of the root certificate group below the client
            // certificate rows, undoing the PEAP margins.
            lblrootcertificate.Margin = new System.Windows.Thickness(318, 72, 0, 0);
            txtcacertificate.Margin = new System.Windows.Thickness(318, 99, 0, 0);
            btncacerificate.Margin = new System.Windows.Thickness(610, 99, 0, 0);
        }
        /// <summary>
        /// To show TTLS supported parameters
        /// </summary>
        private void ShowControlsTTLS()
        {
            // TTLS combines the certificate fields with a username and password. Unlike TLS, it
            // has no identity box and no auto-generation toggle.
            Log.Info("Showing TTLS WiFi Controls.");
            lbleapmethod.Visibility = Visibility.Visible;
            EAPmethod_combobox.Visibility = Visibility.Visible;
            txtclientcertificate.Visibility = Visibility.Visible;
            lblclientprivatekey.Visibility = Visibility.Visible;
            txtclientprivatekey.Visibility = Visibility.Visible;
            txtcacertificate.Visibility = Visibility.Visible;
            lblrootcertificate.Visibility = Visibility.Visible;
            txtclientcertificate.Visibility = Visibility.Visible;
            lblclientcertificate.Visibility = Visibility.Visible;
            btncacerificate.Visibility = Visibility.Visible;
            btnclientcertificate.Visibility = Visibility.Visible;
            //Label
            lblssid.Visibility = Visibility.Visible;
            txtssid.Visibility = Visibility.Visible;
            lblwlanpassword.Visibility = Visibility.Visible;
            txtwlanpassword.Visibility = Visibility.Visible;
            lblwlanusername.Visibility = Visibility.Visible;
            txtwlanusername.Visibility = Visibility.Visible;
            btnprivatekey.Visibility = Visibility.Visible;
            lblstarmark1.Visibility = Visibility.Visible;
            lblstarmark2.Visibility = Visibility.Visible;
            btnimage2.Visibility = Visibility.Visible;
            lblstarmark3.Visibility = Visibility.Visible;
            lblstarmark4.Visibility = Visibility.Visible;
            lblrootcertificate.Margin = new System.Windows.Thickness(318, 72, 0, 0);
            txtcacertificate.Margin = new System.Windows.Thickness(318, 99, 0, 0);
            btncacerificate.Margin = new System.Windows.Thickness(610, 99, 0, 0);

        }
        /// <summary>
        /// EapMethods selection changed 
        /// </summary>
        private void EAPmethod_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both branches below do the same work, so tabcontrolselectionChanged does not change
            // the outcome here, unlike in the security type handler.
            try
            {   
                if (IsWindowLoaded)
                {
                    // Changing the EAP method also resets the auto-generation toggle, the same as
                    // a security type change does.
                    TgleTLSAutoGeneration.IsChecked = false;
                }
                if (!tabcontrolselectionChanged)
                {
                    if (IsWindowLoaded && isChangeevent == true)
                    {
                        Log.Debug("Selecting EAP Methods");
                        // isChangeevent is false while EAPmethod_combobox_Selection rebuilds the
                        // layout, so handlers that check it ignore any events this raises.
                        // Afterwards Checkinginputschanges sees the finished form.
                        isChangeevent = false;
                        
                        EAPmethod_combobox_Selection();
                        
                        isChangeevent = true;
                        Log.Debug("Selected EAP Type :" + EAPmethod_combobox.SelectedValue);
                        Checkinginputschanges();
                    }
                }
                else
                {
                    if (IsWindowLoaded && IsWindowLoaded && isChangeevent == true)
                    {
                        Log.Debug("Selecting EAP Methods");
                        isChangeevent = false;

                        EAPmethod_combobox_Selection();

                        isChangeevent = true;
                        Log.Debug("Selected EAP Type :" + EAPmethod_combobox.SelectedValue);
                        Checkinginputschanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, as in the security type handler.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        /// <summary>
        /// To show Personal type of Wpa and Wpa2 parameters
        /// </summary>
        private void ShowControlsPersonal()
        {
            // Adds only the SSID, the passphrase box with its star mark and btnimage1. Everything
            // else was already hidden by Hidecontrols.
            Log.Info("Showing controls for Personal type of WiFi.");
            lblssid.Visibility = Visibility.Visible;
            txtssid.Visibility = Visibility.Visible;
            lblwlanpassword1.Visibility = Visibility.Visible;
            txtwlanpassword1.Visibility = Visibility.Visible;
            lblstarmark5.Visibility = Visibility.Visible;
            btnimage1.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// To hide all controls while changing wifi parameters
        /// </summary>
        private void Hidecontrols()
        {
            // Hides every field any layout can show, including the auto-generation inputs and the
            // password warnings, so each show method only has to turn on what it needs.
            // Visibility.Hidden keeps the space each control reserves, so placement depends on the
            // fixed margins set by the show methods. The SAE warning and lblTLSAutoGenWarning are
            // not touched here.
            try
            {
                txtcacertificate.Visibility = Visibility.Hidden;
                lblrootcertificate.Visibility = Visibility.Hidden;
                txtclientcertificate.Visibility = Visibility.Hidden;
                passwordclientcertificate.Visibility = Visibility.Hidden;
                lblclientcertificate.Visibility = Visibility.Hidden;
                lbleapmethod.Visibility = Visibility.Hidden;
                EAPmethod_combobox.Visibility = Visibility.Hidden;
                btnimage1.Visibility = Visibility.Hidden;
                btnimage2.Visibility = Visibility.Hidden;
                passwordclientprivatekey.Visibility = Visibility.Hidden;
                btncacerificate.Visibility = Visibility.Hidden;
                btnclientcertificate.Visibility = Visibility.Hidden;
                lblusername2.Visibility = Visibility.Hidden;
                txtusername2.Visibility = Visibility.Hidden;
                lblwlanpassword2.Visibility = Visibility.Hidden;
                txtwlanpassword2.Visibility = Visibility.Hidden;
                lblwlanpassword.Visibility = Visibility.Hidden;
                txtwlanpassword.Visibility = Visibility.Hidden;
                lblwlanusername.Visibility = Visibility.Hidden;
                txtwlanusername.Visibility = Visibility.Hidden;
                lblclientprivatekey.Visibility = Visibility.Hidden;
                txtclientprivatekey.Visibility = Visibility.Hidden;
                btnprivatekey.Visibility = Visibility.Hidden;
                lblstarmark1.Visibility = Visibility.Hidden;
                lblstarmark2.Visibility = Visibility.Hidden;
                lblstarmark3.Visibility = Visibility.Hidden;
                lblstarmark4.Visibility = Visibility.Hidden;
                lblstarmarkIdentity.Visibility = Visibility.Hidden;
                lblstarmarkADCSTempName.Visibility = Visibility.Hidden;
                lblssid.Visibility = Visibility.Hidden;
                txtssid.Visibility = Visibility.Hidden;
                lblstarmark5.Visibility = Visibility.Hidden;
                lblwlanpassword1.Visibility = Visibility.Hidden;
                txtwlanpassword1.Visibility = Visibility.Hidden;
                lblwlanidentity.Visibility = Visibility.Hidden;
                txtwlanidentity.Visibility = Visibility.Hidden;
                lblssidwarning.Visibility = Visibility.Hidden;
                TgleTLSAutoGeneration.Visibility = Visibility.Hidden;
                lblTLSAutoGeneration.Visibility = Visibility.Hidden;
                lblAutoGenADCSName.Visibility = Visibility.Hidden;
                txtAutoGenADCSName.Visibility = Visibility.Hidden;
                lblAutoGenADCSNameWarning.Visibility = Visibility.Hidden;
                lblTLSAutoGenRenewPeriod.Visibility = Visibility.Hidden;
                txtTLSAutoGenRenewPeriod.Visibility = Visibility.Hidden;
                lblTLSAutoGenRenewWarning.Visibility = Visibility.Hidden;
                lblAutoGenADCSTemplateName.Visibility = Visibility.Hidden;
                txtAutoGenADCSTemplateName.Visibility = Visibility.Hidden;
                lblAutoGenADCSTemplateNamewarning.Visibility = Visibility.Hidden;
                lblAutoGenRootCACertName.Visibility = Visibility.Hidden;
                txtAutoGenRootCACertName.Visibility = Visibility.Hidden;
                lblAutoGenRootCACertNameWarning.Visibility = Visibility.Hidden;
                lblwlanpassword2warning.Visibility = Visibility.Hidden;
                lblwlanpassword3warning.Visibility = Visibility.Hidden;
                lblwlanpassword4warning.Visibility = Visibility.Hidden;
                lblwlanpassword5warning.Visibility = Visibility.Hidden;
                lblwlanpassword6warning.Visibility = Visibility.Hidden;
            }
            catch(Exception exMsg)
            {
                // A failure part way through leaves the controls before it hidden and the rest
                // unchanged.
                Log.WriteExceptionLog("Exception :" + exMsg.Message);
            }
        }
        private void TLSAutoGeneration_Unchecked(object sender, RoutedEventArgs e)
        {
            // Reverses TLSAutoGeneration_Checked. The identity box, private key, root and client
            // certificate inputs come back, and all auto-generation inputs and their warnings are
            // hidden. The password warnings and lblTLSAutoGenWarning are left as they are.
            lblwlanidentity.Visibility = Visibility.Visible;
            txtwlanidentity.Visibility = Visibility.Visible;
            lblstarmarkIdentity.Visibility = Visibility.Visible;
            lblclientprivatekey.Visibility = Visibility.Visible;
            txtclientprivatekey.Visibility = Visibility.Visible;
            btnprivatekey.Visibility = Visibility.Visible;
            lblrootcertificate.Visibility = Visibility.Visible;
            txtcacertificate.Visibility = Visibility.Visible;
            btncacerificate.Visibility = Visibility.Visible;
            lblclientcertificate.Visibility = Visibility.Visible;
            txtclientcertificate.Visibility = Visibility.Visible;
            btnclientcertificate.Visibility = Visibility.Visible;
            lblstarmarkADCSTempName.Visibility = Visibility.Hidden;
            lblAutoGenADCSName.Visibility = Visibility.Hidden;
            txtAutoGenADCSName.Visibility = Visibility.Hidden;
            lblAutoGenADCSNameWarning.Visibility = Visibility.Hidden;
            lblTLSAutoGenRenewPeriod.Visibility = Visibility.Hidden;
            txtTLSAutoGenRenewPeriod.Visibility = Visibility.Hidden;
            lblTLSAutoGenRenewWarning.Visibility = Visibility.Hidden;
            lblAutoGenADCSTemplateName.Visibility = Visibility.Hidden;
            txtAutoGenADCSTemplateName.Visibility = Visibility.Hidden;
            lblAutoGenADCSTemplateNamewarning.Visibility = Visibility.Hidden;
            lblAutoGenRootCACertName.Visibility = Visibility.Hidden;
            txtAutoGenRootCACertName.Visibility = Visibility.Hidden;
            lblAutoGenRootCACertNameWarning.Visibility = Visibility.Hidden;
        }

        private bool CheckForEnablingAutoGen()
        {
            // Returns true only when no other Wi-Fi profile in Global.provisioningData.wifiDetails
            // has EnableAutoGenCerts set. In Edit mode the entry at Global.Selectedindex is
            // skipped, so the profile being edited does not block itself. Example: three profiles
            // where only index 1 has auto-generation on. Editing index 1 returns true, while New
            // mode returns false at n = 1. An empty list returns true.
            for (int n = 0; n < Global.provisioningData.wifiDetails.Count; n++)
            {
                if (Global.Selectionmode == "Edit" && n == Global.Selectedindex)
                {
                    continue;
                }

                if (Global.provisioningData.wifiDetails[n].autoGen.EnableAutoGenCerts == true)
                {
                    return false;
                }
            }
            return true;
        }
        private void TLSAutoGeneration_Checked(object sender, RoutedEventArgs e)
        {
            // Auto-generation is allowed for only one profile. If another profile already uses it,
            // the warning is shown, the toggle is forced back off and the method returns before
            // any field changes.
            if (CheckForEnablingAutoGen() == false)
            {
                lblTLSAutoGenWarning.Visibility = Visibility.Visible;
                TgleTLSAutoGeneration.IsChecked = false;
                return;
            }
            // Password warnings are hidden because the manual credential fields go away in this
            // mode.
            lblwlanpassword2warning.Visibility = Visibility.Hidden;
            lblwlanpassword3warning.Visibility = Visibility.Hidden;
            lblwlanpassword4warning.Visibility = Visibility.Hidden;
            lblwlanpassword5warning.Visibility = Visibility.Hidden;
            lblwlanpassword6warning.Visibility = Visibility.Hidden;
            lblwlanidentity.Visibility = Visibility.Hidden;
            txtwlanidentity.Visibility = Visibility.Hidden;
            // The identity star mark stays visible even though the identity box is hidden.
            lblstarmarkIdentity.Visibility = Visibility.Visible;
            lblclientprivatekey.Visibility = Visibility.Hidden;
            txtclientprivatekey.Visibility = Visibility.Hidden;
            btnprivatekey.Visibility = Visibility.Hidden;
            lblrootcertificate.Visibility = Visibility.Hidden;
            txtcacertificate.Visibility = Visibility.Hidden;
            btncacerificate.Visibility = Visibility.Hidden;
            lblclientcertificate.Visibility = Visibility.Hidden;
            txtclientcertificate.Visibility = Visibility.Hidden;
            btnclientcertificate.Visibility = Visibility.Hidden;
            lblTLSAutoGenWarning.Visibility = Visibility.Hidden;

            // The ADCS template star mark appears only in this mode. Both Hidecontrols and the
            // Unchecked handler hide it again.
            lblstarmarkADCSTempName.Visibility = Visibility.Visible;
            lblTLSAutoGenRenewPeriod.Visibility = Visibility.Visible;
            txtTLSAutoGenRenewPeriod.Visibility = Visibility.Visible;

            // The ADCS name, template name and root CA name inputs replace the manual certificate
            // browse fields. Their warning labels stay hidden here.
            lblAutoGenADCSName.Visibility = Visibility.Visible;
            txtAutoGenADCSName.Visibility = Visibility.Visible;
            lblAutoGenADCSTemplateName.Visibility = Visibility.Visible;
            txtAutoGenADCSTemplateName.Visibility = Visibility.Visible;
            lblAutoGenRootCACertName.Visibility = Visibility.Visible;
            txtAutoGenRootCACertName.Visibility = Visibility.Visible;
        }
    }
}
