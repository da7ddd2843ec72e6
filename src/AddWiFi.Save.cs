/*
 * Saves one Wi‑Fi profile from this popup into the shared Global.provisioningData.wifiDetails
 * list, loads the popup, and detects unsaved edits. A save either appends a new entry (New mode)
 * or replaces the entry at Global.Selectedindex (Edit mode), then renumbers every entry's Index.
 * On load, the window fills its dropdowns and copies the shared entries into wifiProfileslist. It
 * also builds separate copies of every stored profile in existingwifiProfileList, and the
 * Edit-mode save reads that list to find the entry to remove. Window_Loaded must therefore run
 * before a save. IsWindowLoadedcompletely keeps Checkinginputschanges from reporting changes until
 * loading has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Resources;



using System.Runtime.InteropServices;

using System.Xaml;


namespace RenteVik
{
    /// <summary>
    /// Interaction logic for AddWiFi.xaml
    /// </summary>
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// This function will validate WiFi Entries and Adds to list.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            // Any exception raised while validating or writing the profile is logged with its
            // message only at the catch below. The window then stays open.
            try
            {
                // ValidateWiFi reports its result through the Isinputsvalid field rather than a
                // return value, so it must run before that field is read on the next line.
                ValidateWiFi();
                if (Isinputsvalid == true)
                {

                    // Saving continues only when ValidatingEnterprisecount() does not return true.
                    // When it does return true, nothing is written, but IsinputsChanged is still
                    // reset further down.
                    if (ValidatingEnterprisecount() != true)
                    {
                        // The channel text is checked before the shared list is touched. If the
                        // check fails, the else branch switches to the advanced-settings panel and
                        // shows a warning instead of saving.
                        if (CheckingchannelRange(cmbchannel.Text))
                        {


                            #region // deleting existing records on edit.

                            // In Edit mode the old entry is removed first so a fresh one can be
                            // inserted at the same position below. The search runs over the
                            // load-time copies in existingwifiProfileList, not over the live list,
                            // so removing from the live list does not disturb this loop.
                            if (Global.Selectionmode == "Edit")
                            {
                                foreach (WifiDetails existingwifiProfile in existingwifiProfileList)
                                {
                                    // Index is stored as a string and converted for the
                                    // comparison. If no copy matches Global.Selectedindex, nothing
                                    // is removed, and the insert below still adds an entry at that
                                    // position.
                                    if (Convert.ToInt32(existingwifiProfile.Index) == Global.Selectedindex)
                                    {
                                        Global.provisioningData.wifiDetails.RemoveAt(Convert.ToInt32(existingwifiProfile.Index));
                                        // Only the first matching entry is removed.
                                        break;
                                    }
                                }

                            }

                            #endregion

                            #region //Assigning data to Personal Wi-Fi Class

                            // n_index becomes the position of the blank WifiDetails that the rest
                            // of this method fills. For example, in Edit mode with Selectedindex 1
                            // and three entries, the removal leaves two, the insert restores
                            // three, and n_index is 1.
                            int n_index = -1;
                            if (Global.Selectionmode == "Edit")
                            {
                                Global.provisioningData.wifiDetails.Insert(Global.Selectedindex, new WifiDetails());
                                n_index = Global.Selectedindex;
                            }
                            else
                            {
                                // In New mode the blank entry goes to the end. With three existing
                                // entries the list grows to four and n_index is 3.
                                Global.provisioningData.wifiDetails.Add(new WifiDetails());
                                n_index = Global.provisioningData.wifiDetails.Count - 1;
                            }
                            #endregion

                            // Security type index 0 (Personal) and index 2 (SAE) both use
                            // PersonalWifi. Any other index is handled as enterprise. Type keeps
                            // the raw combobox index, and privacy holds the same trimmed password
                            // as Password.
                            if (securitytype_combobox.SelectedIndex == 0 || securitytype_combobox.SelectedIndex == 2)//Personal, SAE
                            {
                                Global.provisioningData.wifiDetails[n_index].profile = new PersonalWifi();
                                Global.provisioningData.wifiDetails[n_index].SSID = this.txtssid.Text;
                                ((PersonalWifi)Global.provisioningData.wifiDetails[n_index].profile).Password = this.txtwlanpassword1.Password.Trim();
                                if (securitytype_combobox.SelectedIndex == 0)
                                {
                                    ((PersonalWifi)Global.provisioningData.wifiDetails[n_index].profile).Typename = "Personal";
                                }
                                else if (securitytype_combobox.SelectedIndex == 2)
                                {
                                    ((PersonalWifi)Global.provisioningData.wifiDetails[n_index].profile).Typename = "SAE";
                                }
                                ((PersonalWifi)Global.provisioningData.wifiDetails[n_index].profile).Type = securitytype_combobox.SelectedIndex;
                                ((PersonalWifi)Global.provisioningData.wifiDetails[n_index].profile).privacy = this.txtwlanpassword1.Password.Trim();
                            }
                            else
                            {
                                // The EAP method is chosen by comparing the combobox text with the
                                // enum names, with underscores turned into hyphens. For example,
                                // EAP_TTLS is compared as "EAP-TTLS", while Peapv0 has no
                                // underscore and is compared unchanged. If the text matches none
                                // of the three, saveentrprtype stays empty and no branch below
                                // assigns a profile or SSID to the new entry.
                                string saveentrprtype = string.Empty;
                                EAPTypes selected_eaptype_item = EAPTypes.EAP_TTLS;
                                EAPTypes selected_eaptype_item1 = EAPTypes.EAP_TLS;
                                EAPTypes selected_eaptype_item2 = EAPTypes.Peapv0;
                                if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item).Replace("_", "-"))
                                {
                                    saveentrprtype = "TTLS";
                                }
                                else if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item1).Replace("_", "-"))
                                {
                                    saveentrprtype = "TLS";
                                }
                                else if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item2).Replace("_", "-"))
                                {
                                    saveentrprtype = "PEAP";
                                }


                                #region //Assigning data to Enterprise TLS Wi-Fi Class
                                // TLS stores certificate and key paths plus an identity. It takes
                                // no username or password fields; only privacy is taken from the
                                // first password box.
                                if (saveentrprtype == "TLS")
                                {
                                    Global.provisioningData.wifiDetails[n_index].profile = new EnterpriseTLSWifi();
                                    Global.provisioningData.wifiDetails[n_index].SSID = this.txtssid.Text;
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Typename = "Enterprise-TLS";
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Type = securitytype_combobox.SelectedIndex;
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).privacy = this.txtwlanpassword1.Password.Trim();
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).CACertificatePath = this.txtcacertificate.Text;
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).ClientCertificate = this.txtclientcertificate.Text;
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).ClientPrivateKey = this.txtclientprivatekey.Text;
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).EAPmethod = "Enterprise-TLS";
                                    ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Identity = this.txtwlanidentity.Text;
                                    // The auto-generation settings are written only when the
                                    // toggle is both visible and checked. Otherwise the new
                                    // entry's autoGen values are left as WifiDetails created them.
                                    if (TgleTLSAutoGeneration.IsVisible)
                                    {
                                        if (TgleTLSAutoGeneration.IsChecked == true)
                                        {
                                            Global.provisioningData.wifiDetails[n_index].autoGen.EnableAutoGenCerts = true;
                                            // int.Parse throws on empty or non-numeric
                                            // renew-period text. That exception ends the save at
                                            // the catch, after the entry has already been
                                            // inserted.
                                            Global.provisioningData.wifiDetails[n_index].autoGen.RenewPeriod = int.Parse(txtTLSAutoGenRenewPeriod.Text);
                                            Global.provisioningData.wifiDetails[n_index].autoGen.ADCSName = this.txtAutoGenADCSName.Text;
                                            Global.provisioningData.wifiDetails[n_index].autoGen.ADCSTemplateName = this.txtAutoGenADCSTemplateName.Text;
                                            Global.provisioningData.wifiDetails[n_index].autoGen.RootCACertName = this.txtAutoGenRootCACertName.Text;
                                        }
                                    }
                                }
                                #endregion

                                #region //Assigning data to Enterprise TTLS Wi-Fi Class
                                else if (saveentrprtype == "TTLS")
                                {
                                    // TTLS reads its credentials from txtwlanusername and
                                    // txtwlanpassword, which are separate from the PEAP boxes used
                                    // below.
                                    Global.provisioningData.wifiDetails[n_index].profile = new EnterpriseTTLSWifi();
                                    Global.provisioningData.wifiDetails[n_index].SSID = this.txtssid.Text;
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Typename = "Enterprise-TTLS";
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Type = securitytype_combobox.SelectedIndex;
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).privacy = this.txtwlanpassword1.Password.Trim();
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Username = this.txtwlanusername.Text;
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).Password = this.txtwlanpassword.Password.Trim();
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).ClientCertificate = this.txtclientcertificate.Text;
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).ClientPrivateKey = this.txtclientprivatekey.Text;
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).EAPmethod = "Enterprise-TTLS";
                                    ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[n_index].profile).CACertificatePath = this.txtcacertificate.Text;
                                }
                                #endregion

                                #region //Assigning data to Enterprise PEAP Wi-Fi Class
                                else if (saveentrprtype == "PEAP")
                                {
                                    // PEAP reads its credentials from txtusername2 and
                                    // txtwlanpassword2. It stores only a CA certificate path and
                                    // no client certificate or key.
                                    Global.provisioningData.wifiDetails[n_index].profile = new EnterprisePEAPWifi();
                                    Global.provisioningData.wifiDetails[n_index].SSID = this.txtssid.Text;
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).Typename = "Enterprise-PEAP";
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).Type = securitytype_combobox.SelectedIndex;
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).privacy = this.txtwlanpassword1.Password.Trim();
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).Username = this.txtusername2.Text;
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).EAPmethod = "Enterprise-PEAP";
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).Password = this.txtwlanpassword2.Password.Trim();
                                    ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[n_index].profile).CACertificatePath = this.txtcacertificate.Text;
                                }
                                #endregion
                            }

                            #region //Assigning Advanced Settings data
                            // Each combobox placeholder text is stored as an empty string, so an
                            // untouched "Select Band" is saved as "". The channel text is stored
                            // exactly as entered, with no placeholder mapping.
                            Global.provisioningData.wifiDetails[n_index].Band = cmbband.Text.ToString() == "Select Band" ? "" : cmbband.Text.ToString();
                            Global.provisioningData.wifiDetails[n_index].Channel = cmbchannel.Text;
                            Global.provisioningData.wifiDetails[n_index].Pairwise = cmbpairwise.Text.ToString() == "Select Pairwise" ? "" : cmbpairwise.Text.ToString();
                            Global.provisioningData.wifiDetails[n_index].Groupwise = cmbgroupwise.Text.ToString() == "Select Groupwise" ? "" : cmbgroupwise.Text.ToString();
                            Global.provisioningData.wifiDetails[n_index].Groupmgmt = cmbgroupmgmt.Text.ToString() == "Select Group Mgmt" ? "" : cmbgroupmgmt.Text.ToString();


                            // IsChecked is a nullable bool, so a null toggle state is saved as
                            // false.
                            Global.provisioningData.wifiDetails[n_index].Pmf = (btntogglepmf.IsChecked == true) ? true : false;
                            // PTKReKey is always written as 0, including on an edit, replacing
                            // whatever value the entry had.
                            Global.provisioningData.wifiDetails[n_index].PTKReKey = 0;
                            #endregion
                            // Renumbering makes each Index equal its list position again after an
                            // insert. The copy in wifiProfileslist holds the same WifiDetails
                            // objects, so it sees the same Index values.
                            SetwifiOrder(Global.provisioningData.wifiDetails);
                            this.wifiProfileslist = new List<WifiDetails>();
                            this.wifiProfileslist.AddRange(Global.provisioningData.wifiDetails.ToList<WifiDetails>());

                            SetwifiOrder(this.wifiProfileslist);
                            WifiprofileDetails wiprofile_ret = new WifiprofileDetails("dummy");
                            // The saved list is handed to fnAddwifiprofiles before the window
                            // closes.
                            this.fnAddwifiprofiles(wiprofile_ret);
                            // isdataSaved is true only while Close() runs, so code that executes
                            // during closing reads it as true. It is false again once Close
                            // returns.
                            this.isdataSaved = true;
                            this.Close();
                            this.isdataSaved = false;
                        }
                        else
                        {
                            // When the channel check fails, the window switches to the advanced
                            // panel and hides the main border and the Save button. It then shows
                            // the localized "war_Channelrange" text from Global.rmLookup.
                            grdadditionalsettings.Visibility = Visibility.Visible;
                            boderwifisettings.Visibility = Visibility.Hidden;
                            btnsave.Visibility = Visibility.Hidden;
                            lblchannalwarning.Content = Global.rmLookup.GetString("war_Channelrange");
                            lblchannalwarning.Visibility = Visibility.Visible;
                        }

                    }
                    // This runs after any path taken with valid inputs, whether the save completed
                    // or was skipped.
                    IsinputsChanged = false;
                }
                else
                {
                    // Invalid inputs send the user back to the main settings view, and the
                    // advanced panel is hidden.
                    grdadditionalsettings.Visibility = Visibility.Hidden;
                    boderwifisettings.Visibility = Visibility.Visible;
                }
            }

            catch (Exception ex)
            {
                
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

        }

        /// <summary>
        /// This function will set the wifi order 
        /// </summary>
        public void SetwifiOrder(List<WifiDetails> data)
        {
            // Each entry gets its zero-based position as a string; three entries become "0", "1"
            // and "2". An empty list is left unchanged.
            for (int n_index = 0; n_index < data.Count; n_index++)
            {
                data[n_index].Index = n_index.ToString();
            }
        }


        /// <summary>
        /// Window is loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Info("WiFi popup loaded.");
            try
            {
                // The band, pairwise and group-management lists are filled before either mode sets
                // any field values.
                LoadBands();
                LoadPairwise();
                LoadGroupMgmt();


                // Edit mode copies every shared entry into wifiProfileslist, then Loadwifidetails
                // fills the form from the stored profile.
                if (Global.Selectionmode == "Edit")
                {
                    foreach (WifiDetails existingwifiProfile in Global.provisioningData.wifiDetails)
                    {
                        this.wifiProfileslist.Add(existingwifiProfile);
                    }
                    Loadwifidetails();

                }
                else
                {
                    // New mode starts from cleared inputs with the Personal controls shown and the
                    // advanced settings reset.
                    ClearWLANInputs();
                    SetTaborder(0);
                    Hidecontrols();
                    ShowControlsPersonal();
                    // Existing entries are copied into wifiProfileslist only if the folder named
                    // by the "FolderName" app setting exists under Global.pathToFile.
                    if (Directory.Exists(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"))))
                    {
                        foreach (WifiDetails existingwifiProfile in Global.provisioningData.wifiDetails)
                        {
                            this.wifiProfileslist.Add(existingwifiProfile);
                        }
                    }

                    ResetAdvancedSettings();
                }


                // The SAE warning label is shown only when security type index 2 is selected after
                // loading. Any other index collapses it.
                if (securitytype_combobox.SelectedIndex == 2)
                {
                    lblwap3sae_frg_warning.Visibility = Visibility.Visible;
                }
                else
                {
                    lblwap3sae_frg_warning.Visibility = Visibility.Collapsed;
                }

                // The copies are built before the loaded flag is set. While that flag is false,
                // Checkinginputschanges reports no changes, so changes made during loading are
                // ignored.
                Preparingwificlassobject();
                this.IsWindowLoadedcompletely = true;
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// This function will check for changes in inputs of WiFi popup window.
        /// </summary>
        /// 
        private bool Checkinginputschanges()
        {
            // Returns whether the form differs from its starting point: empty defaults in New
            // mode, or the stored profile at Global.Selectedindex in Edit mode. IsinputsChanged is
            // reset on every call and is also the return value.
            Log.Info("Checking for changes in WiFi details.");
            string selectedPmfvalue = string.Empty;
            IsinputsChanged = false;
            // Before the window has finished loading, the method always returns false.
            if (this.IsWindowLoadedcompletely == true)
            {
                // In New mode, any value that differs from the blank form counts as a change. For
                // comboboxes, index 0 is the placeholder, so any index above 0 counts.
                if (Global.Selectionmode == "New")
                {
                    //Advanced settings

                    if (cmbband.SelectedIndex > 0)
                    {
                        IsinputsChanged = true;
                    }
                    if (cmbpairwise.SelectedIndex > 0)
                    {
                        IsinputsChanged = true;
                    }
                    if (cmbgroupwise.SelectedIndex > 0)
                    {
                        IsinputsChanged = true;
                    }
                    // PMF is turned into the text "True" or "False" and compared. Only an enabled
                    // PMF counts as a change here.
                    if (btntogglepmf.IsChecked == true)
                    {
                        selectedPmfvalue = "True";
                    }
                    else
                    {
                        selectedPmfvalue = "False";
                    }

                    if (selectedPmfvalue.Equals("True"))
                    {
                        IsinputsChanged = true;
                    }

                    if (!txtssid.Text.ToString().Equals(string.Empty))
                    {
                        IsinputsChanged = true;
                    }

                    // For Personal and SAE, only the first password box is checked beyond the SSID
                    // and advanced settings.
                    if (this.securitytype_combobox.SelectedIndex == 0 || this.securitytype_combobox.SelectedIndex == 2)
                    {
                        if (!this.txtwlanpassword1.Password.ToString().Equals(string.Empty))
                        {
                            IsinputsChanged = true;
                        }


                    }
                    else
                    {
                        // This uses the same text-to-method mapping as the save. The final else
                        // below covers PEAP and also any text that matches none of the three
                        // methods.
                        string saveentrprtypech = string.Empty;
                        EAPTypes selected_eaptype_item = EAPTypes.EAP_TTLS;
                        EAPTypes selected_eaptype_item1 = EAPTypes.EAP_TLS;
                        EAPTypes selected_eaptype_item2 = EAPTypes.Peapv0;
                        if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item).Replace("_", "-"))
                        {
                            saveentrprtypech = "TTLS";
                        }
                        else if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item1).Replace("_", "-"))
                        {
                            saveentrprtypech = "TLS";
                        }
                        else if (EAPmethod_combobox.Text == Enum.GetName(typeof(EAPTypes), selected_eaptype_item2).Replace("_", "-"))
                        {
                            saveentrprtypech = "PEAP";
                        }
                        if (saveentrprtypech == "TTLS")
                        {
                            if (!this.txtclientcertificate.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtclientprivatekey.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtcacertificate.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtwlanpassword.Password.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtwlanusername.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                        }
                        else if (saveentrprtypech == "TLS")
                        {
                            if (!this.txtclientcertificate.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtclientprivatekey.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtcacertificate.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtwlanidentity.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                        }
                        else
                        {

                            if (!this.txtcacertificate.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }

                            if (!this.txtusername2.Text.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                            if (!this.txtwlanpassword2.Password.ToString().Equals(string.Empty))
                            {
                                IsinputsChanged = true;
                            }
                        }
                    }


                }
                else
                {
                        // In Edit mode, the live shared list is searched for the entry whose Index
                        // equals Global.Selectedindex. int.Parse throws if an entry's Index is not
                        // numeric.
                        foreach (WifiDetails existingwifiProfile in Global.provisioningData.wifiDetails)
                        {
                            if (int.Parse(existingwifiProfile.Index).Equals(Global.Selectedindex))
                            {
                                //Advanced settings
                                string band = string.Empty;
                                // The selected index is turned back into the text that a save
                                // would store. For example, index 2 gives "2.4GHZ". An index
                                // outside the listed cases leaves band empty.
                                if (this.cmbband.SelectedIndex == 0)
                                {
                                    band = "Select Band";
                                }

                                else if (this.cmbband.SelectedIndex == 1)
                                {
                                    band = "All";
                                }

                                else if (this.cmbband.SelectedIndex == 2)
                                {
                                    band = "2.4GHZ";
                                }
                                else if (this.cmbband.SelectedIndex == 3)
                                {
                                    band = "5GHZ";
                                }
                                else if (this.cmbband.SelectedIndex == 4)
                                {
                                    band = "6GHZ";
                                }

                                string pairwise = string.Empty;
                                if (this.cmbpairwise.SelectedIndex == 0)
                                {
                                    pairwise = "Select Pairwise";
                                }

                                else if (this.cmbpairwise.SelectedIndex == 1)
                                {
                                    pairwise = "CCMP";
                                }

                                else if (this.cmbpairwise.SelectedIndex == 2)
                                {
                                    pairwise = "TKIP";
                                }
                                else if (this.cmbpairwise.SelectedIndex == 3)
                                {
                                    // Pairwise has a fifth option, GCMP_256, at index 4. Groupwise
                                    // stops at index 3.
                                    pairwise = "CCMP_TKIP";
                                }
                                else if (this.cmbpairwise.SelectedIndex == 4)
                                {
                                    pairwise = "GCMP_256";
                                }

                                string groupwise = string.Empty;
                                if (this.cmbgroupwise.SelectedIndex == 0)
                                {
                                    groupwise = "Select Groupwise";
                                }
                                else if (this.cmbgroupwise.SelectedIndex == 1)
                                {
                                    groupwise = "CCMP";
                                }
                                else if (this.cmbgroupwise.SelectedIndex == 2)
                                {
                                    groupwise = "TKIP";
                                }
                                else if (this.cmbgroupwise.SelectedIndex == 3)
                                {
                                    groupwise = "CCMP_TKIP";
                                }



                                // For Personal and SAE, a band, pairwise or groupwise difference
                                // counts only when the selection is not the placeholder. For
                                // example, a stored Band of "5GHZ" with "Select Band" chosen is
                                // not a change, but choosing index 2 ("2.4GHZ") is.
                                if (existingwifiProfile.profile.Type == 0 || existingwifiProfile.profile.Type == 2)
                                {
                                    if (!band.Equals(existingwifiProfile.Band))
                                    {
                                        if (!band.Equals("Select Band"))
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }
                                    if (!pairwise.Equals(existingwifiProfile.Pairwise))
                                    {
                                        if (!pairwise.Equals("Select Pairwise"))
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }

                                    
                                    if (!groupwise.Equals(existingwifiProfile.Groupwise))
                                    {
                                        if (!groupwise.Equals("Select Groupwise"))
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }

                                    if (btntogglepmf.IsChecked == true)
                                    {
                                        selectedPmfvalue = "True";
                                    }
                                    else
                                    {
                                        selectedPmfvalue = "False";
                                    }



                                    // bool.ToString gives "True" or "False", which matches the
                                    // strings built just above.
                                    if (!selectedPmfvalue.Equals(existingwifiProfile.Pmf.ToString()))
                                    {
                                        IsinputsChanged = true;
                                    }


                                    if (!txtssid.Text.ToString().Equals(existingwifiProfile.SSID))
                                    {
                                        IsinputsChanged = true;
                                    }
                                    // The password box is compared untrimmed while the save trims
                                    // it, so a trailing space alone counts as a change. The cast
                                    // assumes the stored profile is a PersonalWifi.
                                    if (!txtwlanpassword1.Password.ToString().Equals(((PersonalWifi)existingwifiProfile.profile).Password))
                                    {
                                        IsinputsChanged = true;
                                    }
                                   







                                }
                                else
                                {
                                    // For enterprise profiles, the combobox text is compared
                                    // directly with the stored value. A difference counts only
                                    // when the stored value is not empty, so a profile saved with
                                    // an empty Band never registers a band change.
                                    if (!cmbband.Text.ToString().Equals(existingwifiProfile.Band))
                                    {
                                        if (existingwifiProfile.Band != "")
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }
                                    if (!cmbpairwise.Text.ToString().Equals(existingwifiProfile.Pairwise))
                                    {
                                        if (existingwifiProfile.Pairwise != "")
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }
                                   
                                    if (!cmbgroupwise.Text.ToString().Equals(existingwifiProfile.Groupwise))
                                    {
                                        if (existingwifiProfile.Groupwise != "")
                                        {
                                        IsinputsChanged = true;
                                        }
                                    }

                                    if (btntogglepmf.IsChecked == true)
                                    {
                                        selectedPmfvalue = "True";
                                    }
                                    else
                                    {
                                        selectedPmfvalue = "False";
                                    }

                                   
                                    if (!selectedPmfvalue.Equals(existingwifiProfile.Pmf.ToString()))
                                    {
                                        IsinputsChanged = true;
                                    }


                                    if (!txtssid.Text.ToString().Equals(existingwifiProfile.SSID))
                                    {
                                        IsinputsChanged = true;
                                    }


                                    // The branch is chosen by the stored profile's EAPmethod, not
                                    // the current combobox. The final else casts to
                                    // EnterprisePEAPWifi for any value other than TTLS or TLS.
                                    if (((EnterpriseWifi)existingwifiProfile.profile).EAPmethod == "Enterprise-TTLS")
                                    {
                                        // For TTLS, changes to either certificate path, the
                                        // private key, the CA path, the password or the username
                                        // each count.
                                        if (!txtclientcertificate.Text.ToString().Equals(((EnterpriseTTLSWifi)existingwifiProfile.profile).ClientCertificate))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtclientprivatekey.Text.ToString().Equals(((EnterpriseTTLSWifi)existingwifiProfile.profile).ClientPrivateKey))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtcacertificate.Text.ToString().Equals(((EnterpriseTTLSWifi)existingwifiProfile.profile).CACertificatePath))
                                        {
                                            IsinputsChanged = true;
                                        }

                                        if (!txtwlanpassword.Password.ToString().Equals(((EnterpriseTTLSWifi)existingwifiProfile.profile).Password))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtwlanusername.Text.ToString().Equals(((EnterpriseTTLSWifi)existingwifiProfile.profile).Username))
                                        {
                                            IsinputsChanged = true;
                                        }
                                    }
                                    else if (((EnterpriseWifi)existingwifiProfile.profile).EAPmethod == "Enterprise-TLS")
                                    {
                                        if (!txtclientcertificate.Text.ToString().Equals(((EnterpriseTLSWifi)existingwifiProfile.profile).ClientCertificate))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtclientprivatekey.Text.ToString().Equals(((EnterpriseTLSWifi)existingwifiProfile.profile).ClientPrivateKey))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtcacertificate.Text.ToString().Equals(((EnterpriseTLSWifi)existingwifiProfile.profile).CACertificatePath))
                                        {
                                            IsinputsChanged = true;
                                        }

                                        // For TLS, the identity box is compared in place of a
                                        // username and password.
                                        if (!txtwlanidentity.Text.ToString().Equals(((EnterpriseTLSWifi)existingwifiProfile.profile).Identity))
                                        {
                                            IsinputsChanged = true;
                                        }
                                    }
                                    else
                                    {

                                        // For PEAP, only the CA path and the second username and
                                        // password boxes are compared.
                                        if (!txtcacertificate.Text.ToString().Equals(((EnterprisePEAPWifi)existingwifiProfile.profile).CACertificatePath))
                                        {
                                            IsinputsChanged = true;
                                        }

                                        if (!txtusername2.Text.ToString().Equals(((EnterprisePEAPWifi)existingwifiProfile.profile).Username))
                                        {
                                            IsinputsChanged = true;
                                        }
                                        if (!txtwlanpassword2.Password.ToString().Equals(((EnterprisePEAPWifi)existingwifiProfile.profile).Password))
                                        {
                                            IsinputsChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            return IsinputsChanged;
        }


        /// <summary>
        /// For every live entry, builds a separate copy of the entry and its profile and appends it
        /// to existingwifiProfileList. The copies are not affected when the live entries are
        /// replaced. In this file, the Edit-mode save reads back only each copy's Index.
        /// </summary>
        public void Preparingwificlassobject()
        {
            Log.Info("Preparing WiFi class object.");
            foreach (WifiDetails existingwifiProfile in Global.provisioningData.wifiDetails)
            {


                // A throwaway ProvisioningData supplies a single WifiDetails at position 0, which
                // becomes the copy appended at the end of the loop.
                ProvisioningData data = new ProvisioningData();
                data.wifiDetails.Add(new WifiDetails());
                // Type 0 and Type 2 are both copied as PersonalWifi, and Typename is written as
                // "Personal" even for SAE. privacy is taken from Password.
                if (existingwifiProfile.profile.Type == 0 || existingwifiProfile.profile.Type == 2)
                {
                    data.wifiDetails[0].Band = existingwifiProfile.Band;
                    data.wifiDetails[0].Channel = existingwifiProfile.Channel;
                    data.wifiDetails[0].Pairwise = existingwifiProfile.Pairwise;
                    data.wifiDetails[0].Groupwise = existingwifiProfile.Groupwise;
                    data.wifiDetails[0].Groupmgmt = existingwifiProfile.Groupmgmt;
                    data.wifiDetails[0].Pmf = existingwifiProfile.Pmf;
                    data.wifiDetails[0].PTKReKey = existingwifiProfile.PTKReKey;
                    data.wifiDetails[0].profile = new PersonalWifi();
                    data.wifiDetails[0].SSID = existingwifiProfile.SSID;
                    data.wifiDetails[0].Index = existingwifiProfile.Index;
                    ((PersonalWifi)data.wifiDetails[0].profile).Password = ((PersonalWifi)existingwifiProfile.profile).Password;
                    ((PersonalWifi)data.wifiDetails[0].profile).Type = existingwifiProfile.profile.Type;
                    ((PersonalWifi)data.wifiDetails[0].profile).Typename = "Personal";
                    ((PersonalWifi)data.wifiDetails[0].profile).privacy = ((PersonalWifi)existingwifiProfile.profile).Password;

                }
                else if (existingwifiProfile.profile.Typename == "Enterprise-TLS")
                {
                    // The enterprise copies carry over band, channel, cipher settings, PMF,
                    // PTKReKey, SSID and Index. They do not copy Groupmgmt or autoGen.
                    data.wifiDetails[0].Band = existingwifiProfile.Band;
                    data.wifiDetails[0].Channel = existingwifiProfile.Channel;
                    data.wifiDetails[0].Pairwise = existingwifiProfile.Pairwise;
                    data.wifiDetails[0].Groupwise = existingwifiProfile.Groupwise;
                    data.wifiDetails[0].Pmf = existingwifiProfile.Pmf;
                    data.wifiDetails[0].PTKReKey = existingwifiProfile.PTKReKey;
                    data.wifiDetails[0].profile = new EnterpriseTLSWifi();
                    data.wifiDetails[0].SSID = existingwifiProfile.SSID;
                    data.wifiDetails[0].Index = existingwifiProfile.Index;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).Typename = "Enterprise-TLS";
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).Type = existingwifiProfile.profile.Type;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).privacy = ((EnterpriseTLSWifi)existingwifiProfile.profile).privacy;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).CACertificatePath = ((EnterpriseTLSWifi)existingwifiProfile.profile).CACertificatePath;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).ClientCertificate = ((EnterpriseTLSWifi)existingwifiProfile.profile).ClientCertificate;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).ClientPrivateKey = ((EnterpriseTLSWifi)existingwifiProfile.profile).ClientPrivateKey;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).EAPmethod = existingwifiProfile.profile.Typename;
                    ((EnterpriseTLSWifi)data.wifiDetails[0].profile).Identity = ((EnterpriseTLSWifi)existingwifiProfile.profile).Identity;
                }
                else if (existingwifiProfile.profile.Typename == "Enterprise-TTLS")
                {
                    data.wifiDetails[0].Band = existingwifiProfile.Band;
                    data.wifiDetails[0].Channel = existingwifiProfile.Channel;
                    data.wifiDetails[0].Pairwise = existingwifiProfile.Pairwise;
                    data.wifiDetails[0].Groupwise = existingwifiProfile.Groupwise;
                    data.wifiDetails[0].Pmf = existingwifiProfile.Pmf;
                    data.wifiDetails[0].PTKReKey = existingwifiProfile.PTKReKey;
                    data.wifiDetails[0].profile = new EnterpriseTTLSWifi();
                    data.wifiDetails[0].SSID = existingwifiProfile.SSID;
                    data.wifiDetails[0].Index = existingwifiProfile.Index;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).Typename = "Enterprise-TTLS";
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).Type = existingwifiProfile.profile.Type;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).privacy = ((EnterpriseTTLSWifi)existingwifiProfile.profile).privacy;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).Username = ((EnterpriseTTLSWifi)existingwifiProfile.profile).Username;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).Password = ((EnterpriseTTLSWifi)existingwifiProfile.profile).Password;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).ClientCertificate = ((EnterpriseTTLSWifi)existingwifiProfile.profile).ClientCertificate;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).ClientPrivateKey = ((EnterpriseTTLSWifi)existingwifiProfile.profile).ClientPrivateKey;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).EAPmethod = existingwifiProfile.profile.Typename;
                    ((EnterpriseTTLSWifi)data.wifiDetails[0].profile).CACertificatePath = ((EnterpriseTTLSWifi)existingwifiProfile.profile).CACertificatePath;
                }
                else if (existingwifiProfile.profile.Typename == "Enterprise-PEAP")
                {
                    data.wifiDetails[0].Band = existingwifiProfile.Band;
                    data.wifiDetails[0].Channel = existingwifiProfile.Channel;
                    data.wifiDetails[0].Pairwise = existingwifiProfile.Pairwise;
                    data.wifiDetails[0].Groupwise = existingwifiProfile.Groupwise;
                    data.wifiDetails[0].Pmf = existingwifiProfile.Pmf;
                    data.wifiDetails[0].PTKReKey = existingwifiProfile.PTKReKey;
                    data.wifiDetails[0].profile = new EnterprisePEAPWifi();
                    data.wifiDetails[0].SSID = existingwifiProfile.SSID;
                    data.wifiDetails[0].Index = existingwifiProfile.Index;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).Typename = "Enterprise-PEAP";
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).Type = existingwifiProfile.profile.Type;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).privacy = ((EnterprisePEAPWifi)existingwifiProfile.profile).Password;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).Username = ((EnterprisePEAPWifi)existingwifiProfile.profile).Username;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).EAPmethod = existingwifiProfile.profile.Typename;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).Password = ((EnterprisePEAPWifi)existingwifiProfile.profile).Password;
                    ((EnterprisePEAPWifi)data.wifiDetails[0].profile).CACertificatePath = ((EnterprisePEAPWifi)existingwifiProfile.profile).CACertificatePath;
                }

                // An entry whose Typename matches none of the branches is still appended, as an
                // unfilled WifiDetails.
                existingwifiProfileList.Add(data.wifiDetails[0]);

            }
        }

        /// <summary>
        /// Shows the additional settings panel.
        /// </summary>
        private void additionalsettings_Click(object sender, RoutedEventArgs e)
        {

            Log.Info("Showing Additional setting for WiFi.");
            // This performs the same panel switch as a failed channel check, but without showing
            // the channel warning.
            grdadditionalsettings.Visibility = Visibility.Visible;
            boderwifisettings.Visibility = Visibility.Hidden;
            btnsave.Visibility = Visibility.Hidden;
        }
    }
}
