/*
 * Drives the wizard's navigation state by reading the saved provisioning settings as JSON and the
 * in-memory Global.provisioningData, then setting the icons and enabled flags of each MainWindow
 * found among the application's open windows. SelectingsecuredPath copies the secure folder into
 * Global.pathToFile, which GetProfilesJSON, the result check and the alerts check depend on, so it
 * should run before them. Checkstepscompleted and Validatingsteps apply the same per-step rules:
 * the first checks icons and enables navigation items, the second flags failures in red and
 * returns an overall pass. Enableresultwindow and Enablesummary each gate one item, and the class
 * also opens the bundled help page and fills the profile list.
 */
using RenteVik;
using RenteVik.Interface;
using RenteVik.Utilities;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace RenteVik.Repository
{
    #region Class UtilityRepository
    internal class UtilityRepository : IUtilityRepository
    {
        /// <summary>
        /// Holds the settings JSON last read by SelectingsecuredPath and Checkstepscompleted;
        /// GetProfilesJSON leaves it unchanged when the file is absent, so text from an earlier
        /// read can be parsed again.
        /// </summary>
        string json = string.Empty;
        /// <summary>
        /// Secure folder read from the settings file and mirrored into Global.pathToFile.
        /// </summary>
        string securedPath = string.Empty;

        /// <summary>
        /// Accepts one or more letters, digits or the symbols ~!@#$%^&amp;*()_+- and is anchored at
        /// both ends, so any other character, such as a space, rejects the whole value; the
        /// trailing hyphen is literal.
        /// </summary>
        readonly Regex regex_DHCP_FP = new(@"^[a-zA-Z0-9~!@#$%^&*()_+-]+$");

        #region EnableblureffectonMainwindow
        /// <summary>
        /// enabling the blur effect on mainwindow
        /// </summary>
        public void EnableblureffectonMainwindow()
        {
            // Only windows whose exact type is MainWindow match, because the test compares GetType
            // rather than using is, so a subclass would not be blurred.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.GetType() == typeof(MainWindow))
                {
                    (item as MainWindow)!.outergrid.Effect = new BlurEffect();
                }
            }
        }
        #endregion

        #region DisableblureffectonMainwindow
        /// <summary>
        /// Disabling the blur effect on mainwindow
        /// </summary>
        public void DisableblureffectonMainwindow()
        {
            // Setting Effect to null removes whatever effect the grid has, not only a blur added
            // by EnableblureffectonMainwindow.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.GetType() == typeof(MainWindow))
                {
                    (item as MainWindow)!.outergrid.Effect = null;
                }
            }
        }
        #endregion

        #region Selecting Path
        /// <summary>
        /// Copies SecurePath from the root settings file into securedPath and Global.pathToFile;
        /// when the file cannot be read nothing changes, so an earlier path stays in effect.
        /// </summary>
        public void SelectingsecuredPath()
        {
            if (GetProfilesJSON(Global.rootobjectFilename, ref json))
            {
                // Type names in the JSON are ignored, so only ProvisioningData and its declared
                // member types are created.
                ProvisioningData? data = JsonConvert.DeserializeObject<ProvisioningData>(json,
            new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            });
                securedPath = data!.SecurePath;
                // Other methods read the secure folder from Global.pathToFile rather than from
                // this field.
                Global.pathToFile = securedPath;
            }
        }
        #endregion

        #region Check Steps Completed
        /// <summary>
        /// Updates each step's icon and navigation item: a completed step gets a checked icon in
        /// the window glass colour and an enabled item, while an incomplete step is only disabled
        /// and keeps its current icon, except the alerts step, which is reset to the closed icon.
        /// </summary>
        public void Checkstepscompleted()
        {
            try
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                        // Without the root settings file every item is disabled and every icon
                        // reset in the else branch below.
                        if (System.IO.File.Exists(System.IO.Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)))
                        {
                            GetProfilesJSON(Global.rootobjectFilename, ref json);
                            ProvisioningData? data = JsonConvert.DeserializeObject<ProvisioningData>(json,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });
                            // The admin contact step counts as done whenever AdminContact is
                            // non-null, even when it is empty.
                            if (data.ITAdminContact.AdminContact != null)
                            {
                                (item as MainWindow).iconconfiguration.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconconfiguration.Foreground = SystemParameters.WindowGlassBrush;
                                (item as MainWindow).ItemHome.IsEnabled = true;
                            }
                            else
                            {
                                (item as MainWindow).ItemHome.IsEnabled = false;
                            }
                            // The package step needs a name that is neither null nor empty.
                            if (data.PackageName != null && data.PackageName != string.Empty)
                            {
                                (item as MainWindow).iconGeneral.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconGeneral.Foreground = SystemParameters.WindowGlassBrush;
                                (item as MainWindow).ItemGeneral.IsEnabled = true;
                            }
                            else
                            {
                                (item as MainWindow).ItemGeneral.IsEnabled = false;
                            }

                            // With DHCP off the network step depends on the static setting in the
                            // file, a non-null subnet prefix length.
                            if (data.networkdetails.DHCP == false)
                            {
                                if (data.networkdetails.Subnetprefixlength != null)
                                {
                                    (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                    (item as MainWindow).iconwifiandnetwork.Foreground = SystemParameters.WindowGlassBrush;
                                    (item as MainWindow).ItemNetworkandWifi.IsEnabled = true;
                                }
                                else
                                {
                                    (item as MainWindow).ItemNetworkandWifi.IsEnabled = false;
                                }
                            }
                            else 
                            {
                                // With DHCP on the step is done when Wi-Fi is skipped or at least
                                // one Wi-Fi entry exists; these values come from the in-memory
                                // Global.provisioningData, not from the file just read.
                                if (Global.provisioningData.m_bSkipWiFi || Global.provisioningData.wifiDetails.Count > 0)
                                {
                                    (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                    (item as MainWindow).iconwifiandnetwork.Foreground = SystemParameters.WindowGlassBrush;
                                    (item as MainWindow).ItemNetworkandWifi.IsEnabled = true;
                                }
                                else
                                {
                                    (item as MainWindow).ItemNetworkandWifi.IsEnabled = false;
                                }
                            }

                            // The security step needs a non-empty device key.
                            if (!string.IsNullOrEmpty(data.ports.DeviceKey))
                            {
                                (item as MainWindow).IconSecurity.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).IconSecurity.Foreground = SystemParameters.WindowGlassBrush;
                                (item as MainWindow).ItemSecurity.IsEnabled = true;
                            }
                            else
                            {
                                (item as MainWindow).ItemSecurity.IsEnabled = false;
                            }
                            // The alerts step depends on Global.pathToFile, so it stays unchecked
                            // until SelectingsecuredPath has found a secure folder and the alert
                            // profiles file exists there.
                            if (!string.IsNullOrEmpty(Global.pathToFile))
                            {
                                if (System.IO.File.Exists(System.IO.Path.Combine(Global.pathToFile, Global.alertprofilesFilepath)))
                                {
                                    (item as MainWindow).IconDashAlerts.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                    (item as MainWindow).IconDashAlerts.Foreground = SystemParameters.WindowGlassBrush;
                                    (item as MainWindow).ItemDashAlerts.IsEnabled = true;
                                }
                                else
                                {
                                    (item as MainWindow).IconDashAlerts.Kind = PackIconKind.CloseCircleOutline;
                                    (item as MainWindow).ItemDashAlerts.IsEnabled = false;
                                }
                            }
                            else
                            {
                                (item as MainWindow).IconDashAlerts.Kind = PackIconKind.CloseCircleOutline;
                                (item as MainWindow).ItemDashAlerts.IsEnabled = false;
                            }
                        }
                        else
                        {
                            (item as MainWindow).ItemHome.IsEnabled = false;
                            (item as MainWindow).ItemGeneral.IsEnabled = false;
                            (item as MainWindow).ItemUserandroles.IsEnabled = false;
                            (item as MainWindow).ItemNetworkandWifi.IsEnabled = false;
                            (item as MainWindow).ItemSecurity.IsEnabled = false;
                            (item as MainWindow).ItemResult.IsEnabled = false;
                            (item as MainWindow).ItemDashAlerts.IsEnabled = false;
                            (item as MainWindow).ItemSummary.IsEnabled = false;
                            (item as MainWindow).iconconfiguration.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).iconGeneral.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).iconUserandroles.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).IconSecurity.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).IconDashAlerts.Kind = PackIconKind.CloseCircleOutline;
                        }
                        // Runs after the file check whether or not the file exists and uses the
                        // in-memory authentication list, so the users item can be enabled even
                        // after the reset above.
                        bool adminauth = false;
                        int digestauthcount = 0;
                        foreach (DASHAuthentication auth in Global.provisioningData.dashAuthentications)
                        {
                            // Only digest entries are counted, and RoleID 0 marks an admin; for
                            // example digest users with roles 2 and 0 give a count of 2 and
                            // adminauth true, so the icon is checked, while roles 2 and 3 give a
                            // red alert.
                            if (auth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                            {
                                if (auth.digestUser.RoleID == 0)
                                    adminauth = true;
                                digestauthcount++;
                            }
                        }
                        // With no digest user the item becomes reachable only once
                        // Global.USER_ADDED is set, and then shows a red alert.
                        if (digestauthcount <= 0)
                        {
                            if (Global.USER_ADDED)
                            {
                                (item as MainWindow).iconUserandroles.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconUserandroles.Foreground = Brushes.Red;
                                (item as MainWindow).ItemUserandroles.IsEnabled = true;
                            }
                            else
                            {
                                (item as MainWindow).ItemUserandroles.IsEnabled = false;
                            }
                        }
                        else
                        {
                            // Digest users without an admin still leave the item enabled but flag
                            // it red so the missing admin is visible.
                            if (adminauth == false)
                            {
                                (item as MainWindow).iconUserandroles.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconUserandroles.Foreground = Brushes.Red;
                                (item as MainWindow).ItemUserandroles.IsEnabled = true;
                            }
                            else
                            {
                                (item as MainWindow).iconUserandroles.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconUserandroles.Foreground = SystemParameters.WindowGlassBrush;
                                (item as MainWindow).ItemUserandroles.IsEnabled = true;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the remaining updates for this call; icons already set keep
                // their new state.
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        #endregion

        #region EnableResultWindow
        /// <summary>
        /// Enables the result item only when the settings say a package was generated and name a
        /// base profile whose crypto file exists at Global.pathToFile combined with the
        /// ConfigFolderName app setting and the profile name. The first loop decides, the second
        /// applies the decision to every MainWindow.
        /// </summary>
        public void Enableresultwindow()
        {
            try
            {
                string jsonoutput = string.Empty;
                bool result = false;
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)))
                        {
                            // Reads into a local buffer, so the shared json field is left
                            // untouched.
                            GetProfilesJSON(Global.rootobjectFilename, ref jsonoutput);
                            ProvisioningData? data = JsonConvert.DeserializeObject<ProvisioningData>(jsonoutput,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });
                            if (data.Status && data.BaseProfile != string.Empty)
                            {
                                string baseprofilename = data.BaseProfile;
                                // For example base profile P1 requires the crypto file
                                // <pathToFile>\<ConfigFolderName>\P1 to exist; a missing file
                                // leaves result false.
                                if (System.IO.File.Exists(System.IO.Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), baseprofilename)))
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                // Kept separate from the decision loop so every MainWindow gets the same flag,
                // which is false when the settings file or profile folder was missing.
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                        if (result == true)
                        {
                            (item as MainWindow).ItemResult.IsEnabled = true;
                        }
                        else
                        {
                            (item as MainWindow).ItemResult.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        #endregion

        #region Validate Steps
        /// <summary>
        /// Checks every step for final validation, marking each icon with a check or a red alert,
        /// and returns true only when all pass; unlike Checkstepscompleted it never changes which
        /// items are enabled. On an exception it logs and returns false.
        /// </summary>
        public bool Validatingsteps()
        {
            string jsonoutput = string.Empty;
            bool result = true;
            try
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)))
                        {
                            GetProfilesJSON(Global.rootobjectFilename, ref jsonoutput);
                            ProvisioningData? data = JsonConvert.DeserializeObject<ProvisioningData>(jsonoutput,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });

                            // A failing step clears result but checking continues, so all failed
                            // steps are marked at once rather than only the first.
                            if (data.ITAdminContact.AdminContact != null)
                            {
                                (item as MainWindow).iconconfiguration.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconconfiguration.Foreground = SystemParameters.WindowGlassBrush;
                            }
                            else
                            {
                                (item as MainWindow).iconconfiguration.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconconfiguration.Foreground = Brushes.Red;
                                result = false;
                            }
                            if (!string.IsNullOrEmpty(data.PackageName))
                            {
                                (item as MainWindow).iconGeneral.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconGeneral.Foreground = SystemParameters.WindowGlassBrush;
                            }
                            else
                            {
                                (item as MainWindow).iconGeneral.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconGeneral.Foreground = Brushes.Red;
                                result = false;
                            }
                            string warningstring = string.Empty;
                            // The network step first needs a valid DHCP fingerprint from the
                            // in-memory data, whatever the DHCP setting, and only then applies the
                            // Wi-Fi rule; the warning name produced is not used here.
                            if (!ValidateDHCP_FP(Global.provisioningData.networkdetails.DHCPFingerPrint, out warningstring))
                            {
                                (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconwifiandnetwork.Foreground = Brushes.Red;
                                result = false;
                            }
                            else if (Global.provisioningData.m_bSkipWiFi || Global.provisioningData.wifiDetails.Count > 0)
                            {
                                (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconwifiandnetwork.Foreground = SystemParameters.WindowGlassBrush;
                            }
                            else
                            {
                                (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconwifiandnetwork.Foreground = Brushes.Red;
                                result = false;
                            }
                            if (string.IsNullOrEmpty(data.ports.DeviceKey))
                            {
                                (item as MainWindow).IconSecurity.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).IconSecurity.Foreground = Brushes.Red;
                                result = false;
                            }
                            else
                            {
                                (item as MainWindow).IconSecurity.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).IconSecurity.Foreground = SystemParameters.WindowGlassBrush;
                            }
                            bool adminauth = false;
                            int digestauthcount = 0;
                            foreach (DASHAuthentication auth in Global.provisioningData.dashAuthentications)
                            {
                                if (auth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                                {
                                    if (auth.digestUser.RoleID == 0)
                                        adminauth = true;
                                    digestauthcount++;
                                }
                            }
                            // Fails when there is no digest user or none has RoleID 0; a single
                            // admin among several digest users is enough.
                            if (digestauthcount <= 0 || adminauth == false)
                            {
                                (item as MainWindow).iconUserandroles.Kind = PackIconKind.AlertCircleOutline;
                                (item as MainWindow).iconUserandroles.Foreground = Brushes.Red;
                                result = false;
                            }
                            else
                            {
                                (item as MainWindow).iconUserandroles.Kind = PackIconKind.CheckboxMarkedCircleOutline;
                                (item as MainWindow).iconUserandroles.Foreground = SystemParameters.WindowGlassBrush;
                            }
                        }
                        else
                        {
                            (item as MainWindow).IconSecurity.Kind = PackIconKind.CloseCircleOutline;
                            (item as MainWindow).iconconfiguration.Kind = PackIconKind.AlertCircleOutline;
                            (item as MainWindow).iconconfiguration.Foreground = Brushes.Red;
                            (item as MainWindow).iconGeneral.Kind = PackIconKind.AlertCircleOutline;
                            (item as MainWindow).iconGeneral.Foreground = Brushes.Red;
                            (item as MainWindow).iconwifiandnetwork.Kind = PackIconKind.AlertCircleOutline;
                            (item as MainWindow).iconwifiandnetwork.Foreground = Brushes.Red;
                            (item as MainWindow).IconSecurity.Kind = PackIconKind.AlertCircleOutline;
                            (item as MainWindow).IconSecurity.Foreground = Brushes.Red;
                            (item as MainWindow).iconUserandroles.Kind = PackIconKind.AlertCircleOutline;
                            (item as MainWindow).iconUserandroles.Foreground = Brushes.Red;
                            // With no settings file every step is flagged and validation fails.
                            result = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks a DHCP fingerprint in order: empty, shorter than two characters, then the allowed
        /// character set, returning false with the warning name of the first rule broken. For
        /// example "a" fails with warningDHCPFingerPrint_Min, "ab cd" fails the pattern because of
        /// the space, and "ab-01" passes with an empty warning.
        /// </summary>
        public bool ValidateDHCP_FP(string strdhcpfp, out string warningstring)
        {

            if (strdhcpfp.Length <= 0)
            {
                warningstring = "warningDHCPFingerPrint_Empty";
                return false;
            }
            // Only a single character reaches this branch, since zero length has already returned.
            if (strdhcpfp.Length < 2)
            {
                warningstring = "warningDHCPFingerPrint_Min";
                return false;
            }
            if (!regex_DHCP_FP.IsMatch(strdhcpfp))
            {
                warningstring = "warningDHCPFingerPrint";
                return false;
            }
            warningstring = "";
            return true;

        }
        #endregion

        #region Enable Summary
        /// <summary>
        /// Enables the summary item only when every step passes, checked in order: admin contact,
        /// package, network, device key and an admin digest user. A failing step breaks out of the
        /// window loop at once; a missing settings file leaves result at its initial false.
        /// </summary>
        public void Enablesummary()
        {
            string jsonoutput = string.Empty;
            bool result = false;
            try
            {
              
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                       
                        if (System.IO.File.Exists(System.IO.Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)))
                        {
                            GetProfilesJSON(Global.rootobjectFilename, ref jsonoutput);
                            ProvisioningData? data = JsonConvert.DeserializeObject<ProvisioningData>(jsonoutput,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.None
                            });

                            if (data.ITAdminContact.AdminContact != null)
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                            if (!result)
                            {
                                // break leaves the window loop, so later windows are not examined.
                                break;
                            }
                            if (data.PackageName != null && data.PackageName != string.Empty)
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                            if (!result)
                            {
                                break;
                            }
                            // Same network rule as Checkstepscompleted: a static setup needs a
                            // subnet prefix length, DHCP needs skipped Wi-Fi or a Wi-Fi entry.
                            if (data.networkdetails.DHCP == false)
                            {
                                if (data.networkdetails.Subnetprefixlength != null)
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                if (Global.provisioningData.m_bSkipWiFi || Global.provisioningData.wifiDetails.Count > 0)
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            if (!result)
                            {
                                break;
                            }
                            if (!string.IsNullOrEmpty(data.ports.DeviceKey))
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                            if (!result)
                            {
                                break;
                            }
                            bool adminauth = false;
                            int digestauthcount = 0;
                            foreach (DASHAuthentication auth in Global.provisioningData.dashAuthentications)
                            {
                                if (auth.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                                {
                                    if (auth.digestUser.RoleID == 0)
                                        adminauth = true;
                                    digestauthcount++;
                                }
                            }
                            // Same admin rule as Validatingsteps: at least one digest user with
                            // RoleID 0.
                            if (digestauthcount <= 0 || adminauth == false)
                            {
                                result = false;
                            }
                            else
                            {
                                result = true;
                            }
                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                }
                // Runs even after a break, since break only leaves the first loop, so the summary
                // item always reflects the last result.
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.GetType() == typeof(MainWindow))
                    {
                        if (result == true)
                        {
                            (item as MainWindow).ItemSummary.IsEnabled = true;
                        }
                        else
                        {
                            (item as MainWindow).ItemSummary.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }
        #endregion

        #region Launch Help Documents
        /// <summary>
        /// Opens the help page in the default browser at the given anchor. Both branches pick the
        /// same page, so the anchor alone decides the place shown in it.
        /// </summary>
        public void ShowHTMLHelpTopic(HelpIdDefines TopicID, string anchor)
        {
            string browserpath = GetSystemDefaultBrowser();
            string htmlFileName = "";
            if (TopicID == HelpIdDefines.BID_settings)
            {
                htmlFileName = "Manage_Clients_from_APC.html";
            }
            else
            {
                htmlFileName = "Manage_Clients_from_APC.html";
            }
            if (!string.IsNullOrEmpty(htmlFileName))
            {
                LaunchURLWithAnchor(anchor, browserpath, htmlFileName);
            }
        }

        /***************************************************/
        /* Launch Document with Anchor name */
        private void LaunchURLWithAnchor(string anchor, string browser, string filename)
        {
            try
            {
                // The page is looked up in the Documents folder under the application's base
                // directory.
                string memberfilename = "Documents\\" + filename;
                string root = AppDomain.CurrentDomain.BaseDirectory;
                string completefilename = System.IO.Path.Combine("file:///" + root, memberfilename);
                //the anchor should be send as the name of the bookmark.
                completefilename += anchor;
                completefilename = completefilename.Replace("\\", "/");
                // Only spaces are escaped, so a folder named My App becomes My%20App while other
                // characters pass through as they are.
                completefilename = completefilename.Replace(" ", "%20");
                // The URL is passed as the browser's argument; an empty or unusable browser path
                // throws here and is logged.
                Process.Start(browser, completefilename);
            }
            catch (Exception ex)
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /*********************************************************/
        /* Get the system default Browser path to launch documents*/
        private string GetSystemDefaultBrowser()
        {
            // Finds the default browser from the current user's http UserChoice ProgId, then reads
            // that ProgId's open command under HKEY_CLASSES_ROOT.
            string browserPath = string.Empty;
            try
            {
                using RegistryKey? userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", false);
                //may be null
                string? progId = userChoiceKey?.GetValue("ProgId")?.ToString();

                using RegistryKey? exeKey = Registry.ClassesRoot.OpenSubKey($@"{progId}\shell\open\command", false);
                //may be null
                string? exePath = (string?)exeKey?.GetValue("");
                // Takes the first text between double quotes; for the command "C:\B\b.exe" --url
                // "%1" with its quotes the match is C:\B\b.exe, and a command without quotes
                // yields an empty path rather than the fallback.
                Regex pathRegex = new(@"(?<="").*?(?="")");
                // A missing key leaves exePath null, Match then throws, and the catch falls back
                // to the older lookup.
                Match match = pathRegex.Match(exePath);
                browserPath = match.Success ? match.Value : "";
            }
            catch
            {
                browserPath = GetSystemDefaultBrowserold();
            }
            return browserPath;
        }

        /// <summary>
        /// Older lookup: reads the open command of the HTTP class under HKEY_CLASSES_ROOT,
        /// lowercases it and strips the quotes.
        /// </summary>
        public string GetSystemDefaultBrowserold()
        {
            string result = string.Empty;
            RegistryKey? key = null;
            try
            {
                //set the registry key we want to open
                key = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command", false);
                //get rid of the enclosing quotes
                result = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                // Cuts any arguments after the last .exe; for example c:\b\b.exe --url %1 becomes
                // c:\b\b.exe.
                if (!result.EndsWith("exe"))
                {
                    result = result.Substring(0, result.LastIndexOf(".exe") + 4);
                }
            }
            catch (Exception ex)
            {
                // On failure an error message is returned in place of a path.
                result = string.Format("ERROR: An exception of type: {0} occurred in method: {1} in the following module: {2}", ex.GetType(), ex.TargetSite, "Global.cs");
            }
            finally
            {
                //check and see if key is still open, if so then close it
                if (key != null)
                {
                    // Closing in finally releases the key on both the success and the failure
                    // path.
                    key.Close();
                }
            }

            return result;
        }
        #endregion

        #region Generate Package
        /// <summary>
        /// Writes the provisioning package of the saved settings into
        /// Utils.GetProfileDirectoryPath()\PackageName: the DASH XML, the console root, device
        /// and crypto root certificates and a Readme.txt. The crypto chosen on the Package page is
        /// opened with cryptoPassword and its decrypted files are removed again. Returns the
        /// resource key of the message to show, Info_Packagesuccessful when the package was
        /// written; it touches no control.
        /// </summary>
        public string GeneratePackage(string cryptoPassword)
        {
            string jsonoutput = string.Empty;
            if (!GetProfilesJSON(Global.rootobjectFilename, ref jsonoutput))
            {
                return "war_Completesteps";
            }
            ProvisioningData data = JsonConvert.DeserializeObject<ProvisioningData>(jsonoutput, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            if (string.IsNullOrEmpty(data.PackageName))
            {
                return "error_PackageEmpty";
            }
            string packageFolder = Path.Combine(Utils.GetProfileDirectoryPath(), data.PackageName);
            if (Directory.Exists(packageFolder))
            {
                return "PackageName_Duplicate";
            }
            if (!File.Exists(data.ports.DeviceKey) || !File.Exists(data.ports.DeviceCertificate) || !File.Exists(data.ports.ConsoleERC))
            {
                return "error_Devicecertkey";
            }
            if (!KDF.ReadEncryptedPackage(data.BaseProfile, cryptoPassword, true))
            {
                return "CryptoStore_Wrong_Password";
            }
            try
            {
                Log.Info("Generating package - " + packageFolder);
                string consoleFolder = Path.Combine(packageFolder, "AIM-T", "ConsoleCertificates");
                string nodeFolder = Path.Combine(packageFolder, "AIM-T", "NodeCertificates");
                Directory.CreateDirectory(consoleFolder);
                Directory.CreateDirectory(nodeFolder);
                if (Global.provisioningData.cloudDetails.IscloudManagebilityenabled)
                {
                    Directory.CreateDirectory(Path.Combine(packageFolder, "AIM-T", "ACMS"));
                }
                new WriteXML(Path.Combine(packageFolder, "DASHProvisioning.xml"), true).WriteDASHConfigXML(data);
                File.Copy(data.ports.ConsoleERC, Path.Combine(consoleFolder, "ConsoleRootCertificate.CRT"));
                // The certificate path the XML names under HTTPS.
                File.Copy(data.ports.ConsoleERC, Path.Combine(packageFolder, Global.XMLTagConstants.Broadcom_CertFileName));
                File.Copy(data.ports.DeviceCertificate, Path.Combine(nodeFolder, Path.GetFileName(data.ports.DeviceCertificate)));
                File.Copy(data.ports.DeviceKey, Path.Combine(nodeFolder, Path.GetFileName(data.ports.DeviceKey)));
                File.Copy(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), ConfigurationManager.AppSettings.Get("ConfigFolderName"), data.BaseProfile, Global.AEPPCertificates.AEPPERC),
                    Path.Combine(packageFolder, Global.AEPPCertificates.AEPPERC));
                File.WriteAllLines(Path.Combine(packageFolder, "Readme.txt"), new[]
                {
                    "Provisioning package " + data.PackageName + " for " + data.Companyname + ", crypto " + data.BaseProfile + ".",
                    "DASHProvisioning.xml: the DASH provisioning settings (ports, users and Active Directory).",
                    Global.AEPPCertificates.AEPPERC + ": the root certificate of the crypto.",
                    Global.XMLTagConstants.Broadcom_CertFileName + ": the certificate authority of the device certificate, named in the XML under HTTPS.",
                    "AIM-T\\ConsoleCertificates\\ConsoleRootCertificate.CRT: the console root certificate, to import into the management console.",
                    "AIM-T\\NodeCertificates: the device TLS certificate " + Path.GetFileName(data.ports.DeviceCertificate) + " and its key " + Path.GetFileName(data.ports.DeviceKey) + ".",
                });
            }
            finally
            {
                KDF.DeleteCryptoCertificates();
            }
            data.PackagePath = Utils.GetProfileDirectoryPath();
            data.Status = true;
            File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), JsonConvert.SerializeObject(data, Formatting.Indented));
            Global.packagePath = data.PackagePath;
            return "Info_Packagesuccessful";
        }
        #endregion
        #region Get Profiles json
        /// <summary>
        /// Reads a settings file into jsonobject and returns true, or returns false and leaves
        /// jsonobject unchanged when the file is absent. The root settings file is read from
        /// Global.fixedFilepath and every other file from Global.pathToFile, both inside the folder
        /// named by the FolderName app setting, so other files can only be found after
        /// SelectingsecuredPath has run.
        /// </summary>
        public bool GetProfilesJSON(string filename, ref string jsonobject)
        {
            bool success = false;
            string jsonpath = string.Empty;
            if (filename == Global.rootobjectFilename)
            {
                jsonpath = Path.Combine(Global.fixedFilepath, ConfigurationManager.AppSettings.Get("FolderName"), filename);
                if (System.IO.File.Exists(jsonpath))
                {
                    jsonobject = System.IO.File.ReadAllText(jsonpath);
                    success = true;
                }
            }
            else
            {
                jsonpath = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), filename);
                if (System.IO.File.Exists(jsonpath))
                {
                    jsonobject = System.IO.File.ReadAllText(jsonpath);
                    success = true;
                }
            }
            return success;
        }

        #endregion
        #region loading profiles
        /// <summary>
        /// Appends 29 profiles with IDs 1 to 29 in display order; the third argument is "True" only
        /// for the four names marked with an asterisk. The list is not cleared first, so a second
        /// call adds a second copy.
        /// </summary>
        public void LoadrightprofileList()
        {
            Global.AvailableprofilesList.Add(new DashProfiles("Base Desktop and Mobile Profile *", true, "True", 1));
            Global.AvailableprofilesList.Add(new DashProfiles("Profile Registration Profile *", true, "True", 2));
            Global.AvailableprofilesList.Add(new DashProfiles("PCI Device Profile *", true, "True", 3));
            Global.AvailableprofilesList.Add(new DashProfiles("OS Status Profile *", true, "True", 4));
            Global.AvailableprofilesList.Add(new DashProfiles("Physical Asset Profile", true, "False", 5));
            Global.AvailableprofilesList.Add(new DashProfiles("CPU Profile", true, "False", 6));
            Global.AvailableprofilesList.Add(new DashProfiles("System Memory Profile", true, "False", 7));
            Global.AvailableprofilesList.Add(new DashProfiles("Simple Identity Management Profile", true, "False", 8));
            Global.AvailableprofilesList.Add(new DashProfiles("Ethernet Port Profile", true, "False", 9));
            Global.AvailableprofilesList.Add(new DashProfiles("DHCP Client Profile", true, "False", 10));
            Global.AvailableprofilesList.Add(new DashProfiles("DNS Client Profile", true, "False", 11));
            Global.AvailableprofilesList.Add(new DashProfiles("Battery Profile", true, "False", 12));
            Global.AvailableprofilesList.Add(new DashProfiles("Host LAN Network Port Profile", true, "False", 13));
            Global.AvailableprofilesList.Add(new DashProfiles("KVM Redirection Profile", true, "False", 14));
            Global.AvailableprofilesList.Add(new DashProfiles("IP Interface Profile", true, "False", 15));
            Global.AvailableprofilesList.Add(new DashProfiles("Power State Management", true, "False", 16));
            Global.AvailableprofilesList.Add(new DashProfiles("IP Configuration Profile", true, "False", 17));
            Global.AvailableprofilesList.Add(new DashProfiles("Service Processor Profile", true, "False", 18));
            Global.AvailableprofilesList.Add(new DashProfiles("Software Inventory Profile", true, "False", 19));
            Global.AvailableprofilesList.Add(new DashProfiles("SSH Service Profile", true, "False", 20));
            Global.AvailableprofilesList.Add(new DashProfiles("Text Console Redirection Profile", true, "False", 21));
            Global.AvailableprofilesList.Add(new DashProfiles("Role Based Authorization Profile", true, "False", 22));
            Global.AvailableprofilesList.Add(new DashProfiles("BIOS Management Profile", true, "False", 23));
            Global.AvailableprofilesList.Add(new DashProfiles("Boot Control Profile", true, "False", 24));
            Global.AvailableprofilesList.Add(new DashProfiles("Fan Profile", true, "False", 25));
            Global.AvailableprofilesList.Add(new DashProfiles("Sensors Profile", true, "False", 26));
            Global.AvailableprofilesList.Add(new DashProfiles("Record Log Profile", true, "False", 27));
            Global.AvailableprofilesList.Add(new DashProfiles("Indications Profile", true, "False", 28));
            Global.AvailableprofilesList.Add(new DashProfiles("Software Update Profile", true, "False", 29));
        }
        #endregion
    }
    #endregion
}
