/*
 * Code-behind for a dialog that collects one domain name, normalises it and checks it against the
 * shared Global.Domain_lists before handing it back through a callback. The caller-set fields
 * btnname, selectedindex and domainname drive the flow: btnname is shown on the button and, when
 * it equals "Save", switches the click handler into edit mode, which excludes the entry at
 * selectedindex from the duplicate and length checks. A valid name is wrapped in a new
 * Domaindetail, passed to fnAddDomain, and the window closes. Typing gives live warnings, and
 * closing by any route removes the blur on the main window.
 */
using RenteVik.Interface;
using RenteVik.Repository;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace RenteVik
{
    public partial class Adddomain
    {
        /// <summary>
        /// Caption for the add button, copied to it in Window_Loaded; the click handler also treats
        /// the exact value "Save" as edit mode and anything else as add mode.
        /// </summary>
        public string btnname = string.Empty;
        /// <summary>
        /// Index of the entry being edited; compared with Convert.ToInt32(Index) of each list entry
        /// so that entry is skipped in edit-mode checks.
        /// </summary>
        public int selectedindex;
        /// <summary>
        /// Name put into the textbox on load, but only when the window title is exactly "Edit
        /// Domain Details".
        /// </summary>
        public string domainname = string.Empty;
        readonly IUtilityRepository utilityRepository;
        /// <summary>
        /// Receives the validated Domaindetail just before the dialog closes; only the second
        /// constructor sets it.
        /// </summary>
        private Action<Domaindetail> fnAddDomain = null;

        public Adddomain()
        {
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            PreviewKeyDown += HandleEsc;
            Resourcesettings();
        }

        /// <summary>
        /// Stores the callback first, then builds the same UI, repository and Escape handler as the
        /// parameterless constructor.
        /// </summary>
        public Adddomain(Action<Domaindetail> adddomain)
        {
            this.fnAddDomain = adddomain;
            InitializeComponent();
            utilityRepository = new UtilityRepository();
            PreviewKeyDown += HandleEsc;
            Resourcesettings();
        }

        /// <summary>
        /// Set Resource string (language changes)
        /// </summary>
        private void Resourcesettings()
        {
            // Texts come from Global.rmLookup, so labels and tooltip follow the current language
            // resources.
            lbldomainname.Content = Global.rmLookup.GetString("lbldomainnamecloud");
            btnhelp.ToolTip = Global.rmLookup.GetString("lblDomainInfo");
        }

        /// <summary>
        /// When Press ESC key close the window.
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Hooked to PreviewKeyDown, a tunnelling event, so Escape closes the window even while
            // the textbox has focus.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Show Domain info button click
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void domainInfo_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the warning label in green as an info line; later validation messages set
            // their own colour again.
            lblercwarning.Visibility = Visibility.Visible;
            lblercwarning.Content = Global.rmLookup.GetString("lblDomainInfo");
            lblercwarning.Foreground = Brushes.Green;
        }

        // btnadddomain_Click
        /// <summary>
        /// To add or edit the domain name on click
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void btnadddomain_Click(object sender, RoutedEventArgs e)
        {
            // Trim the entered string
            string deviceName = txtdomainname.Text;
            deviceName = deviceName.Trim();

            // host name shouldn't be empty or null and should not equal to www
            if (string.IsNullOrEmpty(deviceName) || (deviceName.Length == 4 
                && deviceName.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
                || (deviceName.Length == 5 && deviceName.StartsWith("http:", 
                StringComparison.OrdinalIgnoreCase)) || (deviceName.Length == 6 &&
                deviceName.StartsWith("https:", StringComparison.OrdinalIgnoreCase)))
            {
                txtdomainname.BorderBrush = Brushes.Red;
                lblercwarning.Foreground = Brushes.Red;
                lblercwarning.Visibility = Visibility.Visible;
                lblercwarning.Content = Global.rmLookup.GetString("Devicename_empty");
            }
            else
            {
                // If textbox is not empty
                if (!txtdomainname.Text.Equals(string.Empty))
                {
                    // If a starts with https://
                    if (deviceName.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                    {
                        deviceName = deviceName.Substring(6);
                    }
                    // If a starts with http://
                    if (deviceName.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                    {
                        deviceName = deviceName.Substring(5);
                    }
                    // If a starts with //
                    if (deviceName.StartsWith("//", StringComparison.OrdinalIgnoreCase))
                    {
                        deviceName = deviceName.Substring(2);
                    }
                    // If a starts with www.
                    if (deviceName.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
                    {
                        deviceName = deviceName.Substring(4);
                    }
                    // If a ends with /
                    for (int i = 0; i < deviceName.Length; i++)
                    {
                        // Removes trailing slashes one at a time until none are left, so
                        // "example.com//" becomes "example.com".
                        if (deviceName.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                        {
                            deviceName = deviceName.Substring(0, deviceName.Length - 1);
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Set when another entry already has exactly this name; the comparison is
                    // case-sensitive.
                    bool domainExists = false;
                    if (btnname == "Save")
                    {
                        // Edit mode adds up the lengths of all entries except the one being
                        // edited, then the new name, then Count - 1 separators because the edited
                        // entry is replaced rather than added. Example: entries of 10, 20 and 30
                        // characters, editing the 20 one to a 25-character name gives 10 + 30 + 25
                        // + 2 = 67.
                        int domainlength = 0;
                        foreach (Domaindetail domain_list in Global.Domain_lists)
                        {
                            if (Convert.ToInt32(domain_list.Index) != selectedindex)
                            {
                                domainlength = Convert.ToInt32(domainlength + domain_list.Domainname.Length);
                            }
                        }
                        // This is done for url max length handling in edit mode
                        domainlength += deviceName.Length;

                        // This is done to cover commas added in the second textbox before each domain detail
                        domainlength = Convert.ToInt32(domainlength + (Global.Domain_lists.Count - 1));

                        foreach (Domaindetail domain_list in Global.Domain_lists)
                        {
                            // In edit mode, matching the entry's own old name is allowed, because
                            // that entry's index is excluded.
                            if (domain_list.Domainname == deviceName && Convert.ToInt32(domain_list.Index) != selectedindex)
                            {
                                domainExists = true;
                                break;
                            }
                        }

                        if (domainExists)
                        {
                            txtdomainname.BorderBrush = Brushes.Red;
                            lblercwarning.Foreground = Brushes.Red;
                            lblercwarning.Visibility = Visibility.Visible;
                            lblercwarning.Content = Global.rmLookup.GetString("Devicename_exists");
                        }
                        else if (domainlength >= 1280)
                        {
                            // The combined length, separators included, must stay below 1280; at
                            // 1280 or more the name is refused.
                            txtdomainname.BorderBrush = Brushes.Red;
                            lblercwarning.Foreground = Brushes.Red;
                            lblercwarning.Visibility = Visibility.Visible;
                            lblercwarning.Content = Global.rmLookup.GetString("warCloudDomainsMaxLength");
                        }
                        else
                        {
                            // Editmode is always "Edit" in this branch, since btnname is "Save"
                            // here; Index is left unset on the new object.
                            Domaindetail create_domain = new Domaindetail
                            {
                                Domainname = deviceName,
                                Editmode = btnname == "Save" ? "Edit" : "Add"
                            };

                            // The callback runs before Close, so the caller's list update happens
                            // before Window_Closing removes the blur.
                            fnAddDomain(create_domain);

                            Close();
                        }
                    }
                    else
                    {
                        // Add mode checks the new name against every entry, with no index
                        // exclusion.
                        foreach (Domaindetail domain_list in Global.Domain_lists)
                        {
                            if (domain_list.Domainname == deviceName)
                            {
                                domainExists = true;
                                break;
                            }
                        }

                        // Add mode sums all existing names, adds the new one, then adds Count
                        // separators, one for each existing entry. Example: entries of 10 and 20
                        // characters plus a new 15-character name gives 10 + 20 + 15 + 2 = 47.
                        int domainlength = 0;
                        foreach (Domaindetail domain_list in Global.Domain_lists)
                        {
                            domainlength = domainlength + domain_list.Domainname.Length;
                        }

                        // This is done for url max length handling
                        domainlength += deviceName.Length;

                        // This is done to cover commas added in the second textbox before each domain detail
                        domainlength = Convert.ToInt32(domainlength + Global.Domain_lists.Count);

                        if (domainExists)
                        {
                            txtdomainname.BorderBrush = Brushes.Red;
                            lblercwarning.Foreground = Brushes.Red;
                            lblercwarning.Visibility = Visibility.Visible;
                            lblercwarning.Content = Global.rmLookup.GetString("Devicename_exists");
                        }
                        else if (domainlength >= 1280)
                        {
                            txtdomainname.BorderBrush = Brushes.Red;
                            lblercwarning.Foreground = Brushes.Red;
                            lblercwarning.Visibility = Visibility.Visible;
                            lblercwarning.Content = Global.rmLookup.GetString("warCloudDomainsMaxLength");
                        }
                        else
                        {
                            Domaindetail create_domain = new Domaindetail
                            {
                                Domainname = deviceName,
                                Editmode = btnname == "Save" ? "Edit" : "Add"
                            };

                            fnAddDomain(create_domain);

                            Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To change button name
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The fields are read at load time rather than in the constructor, so values assigned
            // after construction are still used.
            btnadddomain.Content = btnname;
            // The prefill depends on the exact title text, not on btnname.
            if (Title == "Edit Domain Details")
            {
                txtdomainname.Text = domainname;
            }
        }

        /// <summary>
        /// Close Event - blur effect set to false
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, whether from Escape, the title bar or a successful add, so the
            // main window's blur is always cleared.
            utilityRepository.DisableblureffectonMainwindow();
        }

        /// <summary>
        /// Gives warning for entered text
        /// </summary>
        /// <param name="sender">Event sender object</param>
        /// <param name="e">Event arguments</param>
        private void txtdomainname_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Trim the entered string
            string deviceName = txtdomainname.Text.Trim();

            // These warnings are only advisory; they do not block the button, and the click
            // handler does its own checks.
            if (string.IsNullOrEmpty(deviceName))
            {
                lblercwarning.Foreground = Brushes.Red;
                lblercwarning.Visibility = Visibility.Visible;
                lblercwarning.Content = Global.rmLookup.GetString("Devicename_empty");
            }
            else if (deviceName.Length >= 255)
            {
                // The 255-character warning is raised only here; the click handler tests the total
                // length against 1280 instead.
                lblercwarning.Foreground = Brushes.Red;
                lblercwarning.Visibility = Visibility.Visible;
                lblercwarning.Content = Global.rmLookup.GetString("lblDomainNameMaxLimit");
            }
            else if (deviceName.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ||
                deviceName.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ||
                deviceName.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                // Shown in blue as information, because the click handler strips these prefixes
                // instead of rejecting them.
                lblercwarning.Visibility = Visibility.Visible;
                lblercwarning.Content = Global.rmLookup.GetString("lblDomainNameIgnore");
                lblercwarning.Foreground = Brushes.Blue;
            }
            else
            {
                // Any other non-empty text hides the warning label entirely.
                lblercwarning.Visibility = Visibility.Collapsed;
            }
        }
    }
}
