/*
 * Drives the advanced part of the wireless profile dialog: band and channel choice, the pairwise,
 * groupwise and group-management cipher lists, the protected management frame toggle, password
 * reveal, digit-only input filters and the unsaved-changes prompt on close. A band choice goes
 * through cmbband_SelectionChanged into SelectingchannelRange, which fills cmbchannel for that
 * band. Typing in the channel box goes through cmbband_KeyUp and Getselectedvalue to
 * SelectingsreachedchannelRange, which narrows the list, and CheckingchannelRange validates a
 * typed value. The security type's SelectedIndex decides which cipher entries LoadPairwise and
 * LoadGroupMgmt offer and what ResetAdvancedSettings preselects and locks; at index 3 the three
 * cipher combos keep one shared index. Change handlers call Checkinginputschanges only while
 * isChangeevent is set, and Window_Closing reads IsinputsChanged and isdataSaved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenteVik.Interface;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace RenteVik
{
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Puts the advanced panel back to the defaults for the current security type. Every
        /// SelectedIndex assignment below raises SelectionChanged when the value changes. At
        /// security index 3 those handlers copy the new index into the other two cipher combos, so
        /// in case 3 the order of the assignments decides the final selection.
        /// </summary>
        private void ResetAdvancedSettings()
        {
            // Reset Advanced
            cmbband.SelectedIndex = 1;
            // Setting cmbband to 1 only raises cmbband_SelectionChanged if the index actually
            // changed, so the channel list is refreshed here as well; band index 1 disables
            // cmbchannel.
            SelectingchannelRange();
            // Security indices outside 0–4 fall through, leaving the cipher combos and the PMF
            // toggle as they were.
            switch (securitytype_combobox.SelectedIndex)
            {
                // Cases 0 and 1 are identical: they select the fourth entry of the short list
                // LoadPairwise builds for these types, leave everything editable, turn PMF off and
                // hide group management.
                case 0://open
                    cmbpairwise.SelectedIndex = 3;
                    cmbpairwise.IsEnabled = true;
                    cmbgroupwise.SelectedIndex = 3;
                    cmbgroupwise.IsEnabled = true;
                    btntogglepmf.IsEnabled = true;
                    btntogglepmf.IsChecked = false;

                    lblgroupmgmt.Visibility = Visibility.Collapsed;
                    cmbgroupmgmt.Visibility = Visibility.Collapsed;
                    break;
                case 1://wep
                    cmbpairwise.SelectedIndex = 3;
                    cmbpairwise.IsEnabled = true;
                    cmbgroupwise.SelectedIndex = 3;
                    cmbgroupwise.IsEnabled = true;
                    btntogglepmf.IsEnabled = true;
                    btntogglepmf.IsChecked = false;

                    lblgroupmgmt.Visibility = Visibility.Collapsed;
                    cmbgroupmgmt.Visibility = Visibility.Collapsed;
                    break;
                // Locks pairwise and groupwise at index 1 and forces PMF on. Index 1 in
                // cmbgroupmgmt is the only real entry LoadGroupMgmt offers for security indices
                // 0–2.
                case 2://wpa2personal
                    cmbpairwise.SelectedIndex = 1;
                    cmbpairwise.IsEnabled = false;
                    cmbgroupwise.SelectedIndex = 1;
                    cmbgroupwise.IsEnabled = false;
                    btntogglepmf.IsEnabled = false;
                    btntogglepmf.IsChecked = true;

                    lblgroupmgmt.Visibility = Visibility.Visible;
                    cmbgroupmgmt.Visibility = Visibility.Visible;
                    cmbgroupmgmt.SelectedIndex = 1;
                    break;
				// Does not set group-management visibility itself; turning IsChecked to true shows
				// those controls through btntogglepmf_Checked when the toggle was unchecked
				// before. The combos stay enabled so the user can change the mirrored cipher.
				case 3://wpa2mixedenterprise
                    cmbpairwise.SelectedIndex = 1;
                    cmbpairwise.IsEnabled = true;
                    cmbgroupwise.SelectedIndex = 4;
                    cmbgroupwise.IsEnabled = true;
                    btntogglepmf.IsChecked = true;
                    btntogglepmf.IsEnabled = false;
                    cmbgroupmgmt.SelectedIndex = 1;
                    cmbgroupmgmt.IsEnabled = true;
                    break;
                // Every cipher control and the PMF toggle are disabled, so the user cannot change
                // any of them for this security type.
                case 4://wpa3enterprise
                    cmbpairwise.SelectedIndex = 4;
                    cmbpairwise.IsEnabled = false;
                    cmbgroupwise.SelectedIndex = 4;
                    cmbgroupwise.IsEnabled = false;
                    btntogglepmf.IsChecked = true;
                    btntogglepmf.IsEnabled = false;
                    cmbgroupmgmt.SelectedIndex = 1;
                    cmbgroupmgmt.IsEnabled = false;
                    break;
            }

           
        }

        /// <summary>
        /// Only switches visibility back to the main settings; the advanced selections are kept,
        /// not reset.
        /// </summary>
        private void btnback_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Going back to main details page from Additional settings.");
            grdadditionalsettings.Visibility = Visibility.Hidden;
            boderwifisettings.Visibility = Visibility.Visible;
            btnsave.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// When the assignments below re-enter the other two handlers, they copy back the same
        /// index. WPF raises no SelectionChanged for an unchanged index, which stops the recursion.
        /// Mirroring by index works because for security index 3 both LoadPairwise and
        /// LoadGroupMgmt build three entries: a placeholder followed by two real ones.
        /// </summary>
        private void cmbgroupwise_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isChangeevent)
            {
                Checkinginputschanges();
            }
            if (securitytype_combobox.SelectedIndex == 3)
            {
                cmbpairwise.SelectedIndex = cmbgroupwise.SelectedIndex;
                cmbgroupmgmt.SelectedIndex = cmbgroupwise.SelectedIndex;              
            }
        }

        private void cmbgroupmgmt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(isChangeevent)
            {
                Checkinginputschanges();
            }
            if (securitytype_combobox.SelectedIndex == 3)
            {
                cmbpairwise.SelectedIndex = cmbgroupmgmt.SelectedIndex;
                cmbgroupwise.SelectedIndex = cmbgroupmgmt.SelectedIndex;
            }
        }

        /// <summary>
        /// Attached in InitializeComponent like the two Loaded handlers below; none of them does
        /// anything.
        /// </summary>
        private void cmbgroupwise_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void cmbgroupmgmt_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void cmbpairwise_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds both cipher lists from the pairwiseTypes enum. Security 0–2 keep values up to
        /// Id 3, security 3 keeps Ids 0, 5 and 7, and security 4 or any other index keeps every
        /// value. For example, at security 3 both combos hold [placeholder, 5, 7]. Apart from the
        /// placeholder, the two combos share the same Pairwisetype objects.
        /// </summary>
        private void LoadPairwise()
        {
            try
            {
                Log.Debug("Loading pairwise types");
                // Clearing first lets this run again after a security change without appending
                // duplicates.
                cmbpairwise.Items.Clear();
                cmbgroupwise.Items.Clear();

                IEnumerable<Pairwisetype> collection1 = Enum.GetValues(typeof(pairwiseTypes)).Cast<pairwiseTypes>().Select(t => new Pairwisetype()
                {
                    Id = (int)t,
                    Name = t.ToString()
                });
                // Enum.GetValues returns values in ascending numeric order, so the break below
                // skips every value after the first Id above 3.
                foreach (Pairwisetype pairwise in collection1)
                {
                    // Add with condition based on security
                    if ((securitytype_combobox.SelectedIndex == 0) //open
                        || (securitytype_combobox.SelectedIndex == 1)
                        || (securitytype_combobox.SelectedIndex == 2))
                    {
                        if (pairwise.Id > 3)
                            break;
                    }
                    else if (securitytype_combobox.SelectedIndex == 3)
                    {
                        // Skips every Id except the placeholder 0 and Ids 5 and 7.
                        if (pairwise.Id != 0 && !(pairwise.Id == 5 || pairwise.Id == 7))
                            continue;
                    }

                    // The Id 0 entry doubles as the prompt entry. Only the pairwise object is
                    // renamed.
                    if (pairwise.Id == 0)
                    {
                        pairwise.Name = "Select Pairwise";
                    }
                    cmbpairwise.Items.Add(pairwise);
                    // Groupwise gets its own placeholder object. If it shared the renamed pairwise
                    // object, it would show the pairwise prompt text.
                    cmbgroupwise.Items.Add(pairwise.Id == 0 ? new Pairwisetype { Id = 0, Name = "Select Groupwise" } : pairwise);
                }
                // Starts both combos on the placeholder. At security index 3 this also mirrors
                // index 0 into cmbgroupmgmt through the SelectionChanged handlers.
                cmbpairwise.SelectedIndex = 0;
                cmbgroupwise.SelectedIndex = 0;
            }
            catch (Exception ex) { Log.WriteExceptionLog("Exception :" + ex.Message); }
        }

        /// <summary>
        /// Builds the group-management list from fixed positions in the groupMgmtTypes enum, not by
        /// Id. Security 0–2 give the placeholder plus the fifth value, security 3–4 give the
        /// placeholder plus the seventh and ninth values, and any other index gives only the
        /// placeholder. If the enum has fewer values, ElementAt throws and the exception is logged
        /// with the list partly filled.
        /// </summary>
        private void LoadGroupMgmt()
        {
            try
            {
                Log.Debug("Loading groupMgmt types");
                cmbgroupmgmt.Items.Clear();

                // The Select is deferred, so each ElementAt call below runs the projection again
                // and returns a new GroupMgmtType object.
                var groupcollection = Enum.GetValues(typeof(groupMgmtTypes)).Cast<groupMgmtTypes>().Select(t => new GroupMgmtType()
                {
                    Id = (int)t,
                    Name = t.ToString()
                });

                // ElementAt(0) is the lowest enum value, renamed to act as the prompt entry.
                var item = groupcollection.ElementAt(0);
                item.Name = "Select Group Mgmt";
                cmbgroupmgmt.Items.Add(item);

                if ((securitytype_combobox.SelectedIndex == 0) //open
                        || (securitytype_combobox.SelectedIndex == 1)
                        || (securitytype_combobox.SelectedIndex == 2))
                {
                    item = groupcollection.ElementAt(4);
                    cmbgroupmgmt.Items.Add(item);
                }
                else if ((securitytype_combobox.SelectedIndex == 3) ||
                    (securitytype_combobox.SelectedIndex == 4))
                {
                    item = groupcollection.ElementAt(6);
                    cmbgroupmgmt.Items.Add(item);
                    item = groupcollection.ElementAt(8);
                    cmbgroupmgmt.Items.Add(item);
                }
                cmbgroupmgmt.SelectedIndex = 0;
            }
            catch (Exception ex) 
            {
                Log.WriteExceptionLog("Exception :" + ex.Message) ;
            }
        }

        /// <summary>
        /// Same change tracking and index-3 mirroring as the groupwise and group-management
        /// handlers.
        /// </summary>
        private void cmbpairwise_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isChangeevent)
            {
                Checkinginputschanges();
            }
            if (securitytype_combobox.SelectedIndex == 3)
            {
                cmbgroupwise.SelectedIndex = cmbpairwise.SelectedIndex;
                cmbgroupmgmt.SelectedIndex = cmbpairwise.SelectedIndex;
            }
        }

        /// <summary>
        /// Any pick from the list clears an earlier channel warning.
        /// </summary>
        private void cmbchannel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lblchannalwarning.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Acts only while the advanced grid is shown: it opens the drop-down and reloads the
        /// channel list for the current band.
        /// </summary>
        private void cmbchannel_Loaded(object sender, RoutedEventArgs e)
        {
                if (grdadditionalsettings.Visibility == Visibility.Visible)
                {
                    cmbchannel.IsDropDownOpen = true;
                    SelectingchannelRange();
                }
        }

        /// <summary>
        /// Returns true without checking when the input is ALL_CHANNELS or empty, or when band
        /// index 0 or 1 is selected. Band 2 accepts integers 1–14 ("6" gives true, "15" or "x"
        /// gives false). Bands 3 and 4 need an exact string match in their channel list. Any other
        /// band index gives false.
        /// </summary>
        private bool CheckingchannelRange(string input)
        {
            Log.Info("Checking for Channel range, input - "+input);

            // Checking for Channel range
            bool IsChannelrangeavailable = true;
            if ((input != ALL_CHANNELS) && (input != "") && (cmbband.SelectedIndex != 0) && (cmbband.SelectedIndex != 1))
            {
                int startChannelNumber = -1, Endchanelnunber = -1;

                // Based on the Bands Selected Range of Channel Will be shown
                switch (cmbband.SelectedIndex)
                {
                    case 2:
                        startChannelNumber = 1;
                        Endchanelnunber = 14;
                        // IsChannelrangeavailable is still true at this point. If cmbchannel is
                        // null, the input is not parsed and the result stays true.
                        if (IsChannelrangeavailable && cmbchannel != null)
                        {
                            int textvalue = 0;
                            try
                            {
                                // A FormatException or OverflowException is caught below and makes
                                // the result false. textvalue then stays 0, which also fails the
                                // range test.
                                textvalue = int.Parse(input);
                            }
                            catch(Exception ex)
                            {
                                Log.WriteExceptionLog("Exception :" + ex.Message);
                                IsChannelrangeavailable = false;
                            }
                            if (textvalue < startChannelNumber || textvalue > Endchanelnunber)
                            {
                                IsChannelrangeavailable = false;
                            }
                        }
                        break;
                    case 3:                        
                        if (!(ChannelRangefor5GHx.Contains(input)))
                        {
                            IsChannelrangeavailable = false;
                        }
                        break;
                    case 4:                       
                        if (!(ChannelRangefor6GHx.Contains(input)))
                        {
                            IsChannelrangeavailable = false;
                        }
                        break;
                    default:
                        IsChannelrangeavailable = false;
                        break;

                }
            }
            return IsChannelrangeavailable;
        }

        /// <summary>
        /// Fills cmbchannel for the current band position. Bands 0 and 1 only disable the combo and
        /// leave its old items in place. Band 2 gets a new list of ALL_CHANNELS followed by "1" to
        /// "11", 12 entries in all. Bands 3 and 4 bind the shared channel list directly and clear
        /// the selection. Any other index changes nothing.
        /// </summary>
        private void SelectingchannelRange()
        {
            Log.Info("Choosing Channel range based on selection.");

            IList<string> availablerange = new List<string>();
            try
            {

                switch (cmbband.SelectedIndex)
                {
                    case 0:
                        this.DataContext = this;
                        cmbchannel.IsEnabled = false;
                        break;
                    case 1:
                        this.DataContext = this;
                        cmbchannel.IsEnabled = false;
                        break;
                    case 2:
                        // Guards against a call made before cmbchannel has been created.
                        if (cmbchannel != null)
                        {
                            availablerange.Add(ALL_CHANNELS);
                            int number = 0;
                            for (number = 1; number <= 11; number++)
                            {
                                availablerange.Add(number.ToString());
                            }
                            cmbchannel.ItemsSource = availablerange;
                            cmbchannel.IsEnabled = true;
                        }
                        break;
                    case 3:
                        if (cmbchannel != null)
                        {
                            // Binds the same collection that CheckingchannelRange and
                            // SelectingsreachedchannelRange look up, so the list shown and the
                            // list checked are always identical.
                            cmbchannel.ItemsSource = ChannelRangefor5GHx;
                            cmbchannel.SelectedIndex = -1;
                            cmbchannel.IsEnabled = true;
                        }
                        break;
                    case 4:
                        if (cmbchannel != null)
                        {
                            cmbchannel.ItemsSource = ChannelRangefor6GHx;
                            cmbchannel.SelectedIndex = -1;
                            cmbchannel.IsEnabled = true;
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex) 
            {
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }
        }

        /// <summary>
        /// Narrows the channel list to channels from the typed number upward, always with
        /// ALL_CHANNELS first. An empty text or ALL_CHANNELS counts as 0, and a non-numeric text
        /// throws in int.Parse and is only logged. Band 2 with "9" gives ALL_CHANNELS and 9–14. A
        /// value of 0 or above 14 for band 2 changes nothing and shows no message.
        /// </summary>
        private void SelectingsreachedchannelRange(string searchedrange)
        {
            try
            {
                IList<string> availablerange = new List<string>();
                int searchdvaltoint = 0;
                // The ternary keeps int.Parse away from the two non-numeric inputs this method
                // expects.
                searchdvaltoint = int.Parse((searchedrange == "" || searchedrange == ALL_CHANNELS) ? "0" : searchedrange);

                switch (cmbband.SelectedIndex)
                {
                    // Bands 0 and 1 replace the items with a single message entry instead of
                    // channels.
                    case 0:
                        this.DataContext = this;
                        availablerange.Add("no range are available");
                        cmbchannel.ItemsSource = null;
                        cmbchannel.ItemsSource = availablerange;
                        break;
                    case 1:
                        this.DataContext = this;
                        availablerange.Add("no range are available");
                        cmbchannel.ItemsSource = null;
                        cmbchannel.ItemsSource = availablerange;
                        break;
                    case 2:
                        if (searchdvaltoint <= 14 && searchdvaltoint != 0)
                        {
                            availablerange.Add(ALL_CHANNELS);
                            for (int number = searchdvaltoint; number <= 14; number++)
                            {
                                availablerange.Add(number.ToString());
                            }
                            this.DataContext = this;
                            cmbchannel.ItemsSource = null;
                            cmbchannel.ItemsSource = availablerange;
                        }
                        break;
                    case 3:
                        // Accepts 36–173; anything else, including 0 from an empty text, shows the
                        // range warning.
                        if (searchdvaltoint <= 173 && searchdvaltoint >= 36)
                        {
                            availablerange.Add(ALL_CHANNELS);
                            // Walks the numbers in ascending order, so the output is numerically
                            // sorted whatever the order of the 5 GHz list. For example, "100"
                            // yields ALL_CHANNELS and every listed channel from 100 to 173.
                            for (int number = searchdvaltoint; number <= 173; number++)
                            {
                                if (ChannelRangefor5GHx.Contains(number.ToString()))
                                {
                                    availablerange.Add(number.ToString());
                                }
                            }
                            this.DataContext = this;
                            cmbchannel.ItemsSource = null;
                            cmbchannel.ItemsSource = availablerange;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Global.rmLookup.GetString("Inputrange_limit"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        break;
                    case 4:
                        // Accepts any nonzero value up to 233. The Contains check drops numbers
                        // that are not in the 6 GHz list.
                        if (searchdvaltoint <= 233 && searchdvaltoint != 0)
                        {
                            availablerange.Add(ALL_CHANNELS);
                            for (int number = searchdvaltoint; number <= 233; number++)
                            {
                                if (ChannelRangefor6GHx.Contains(number.ToString()))
                                {
                                    availablerange.Add(number.ToString());
                                }
                            }
                            this.DataContext = this;
                            cmbchannel.ItemsSource = null;
                            cmbchannel.ItemsSource = availablerange;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Global.rmLookup.GetString("Inputrange_limit"), Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex) 
            { 
                Log.WriteExceptionLog("Exception :" + ex.Message); 
            }
        }

        /// <summary>
        /// The order matters: the list is refilled first, so SelectedIndex 0 refers to the new
        /// items and overrides the Text set just before it. For band 2, index 0 is ALL_CHANNELS.
        /// Change tracking runs last, so it sees the new band and channel.
        /// </summary>
        private void cmbband_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SelectingchannelRange();
                lblchannalwarning.Visibility = Visibility.Collapsed;
                cmbchannel.Text = ALL_CHANNELS;
                cmbchannel.SelectedIndex = 0;
                if(isChangeevent)
                {
                    Checkinginputschanges();
                }

            }
            catch (Exception ex) { Log.WriteExceptionLog("Exception :" + ex.Message); }
        }

        private void cmbband_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fills cmbband from bandTypes, skipping _6GHZ. The band indices used elsewhere (0–4) are
        /// positions in this filtered list, not enum values.
        /// </summary>
        private void LoadBands()
        {
            Log.Info("Loading bands.");
            try
            {
                Log.Debug("Loading band types");
                cmbband.Items.Clear();

                IEnumerable<Bandtype> collection1 = Enum.GetValues(typeof(bandTypes)).Cast<bandTypes>().Select(t => new Bandtype()
                {
                    Id = (int)t,
                    Name = t.ToString()
                });

                var exclude = bandTypes._6GHZ.ToString();

                foreach (Bandtype band in collection1)
                {
                    // Names are cleaned in sequence: underscores are removed first, so a member
                    // such as "_2GHZ" becomes "2GHZ" and then "2.4GHZ".
                    if (band.Name != exclude)
                    {
                        if (band.Name.Contains("_"))
                        {
                            band.Name = band.Name.Replace("_", "");                            
                        }
                        if (band.Name.Equals("SelectBand"))
                        {
                            band.Name = "Select Band";
                        }
                        if (band.Name.Equals("2GHZ"))
                        {
                            band.Name = "2.4GHZ";
                        }
                        cmbband.Items.Add(band);
                    }
                }
                // Starting on the placeholder raises cmbband_SelectionChanged if the index
                // changes, which disables the channel combo through SelectingchannelRange.
                this.cmbband.SelectedIndex = 0;
            }
            catch (Exception ex) 
            {
                Log.WriteExceptionLog("Exception :" + ex.Message); 
            }
        }

        /// <summary>
        /// Attached to the KeyUp events of both cmbband and cmbchannel. Assigning Filter refreshes
        /// the view at once, so the predicate runs before Getselectedvalue and copies the channel
        /// text into cmbvalue. An empty text hides every item. With no items the predicate never
        /// runs, cmbvalue stays empty, and the full list is restored.
        /// </summary>
        private void cmbband_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(cmbchannel.ItemsSource);
                var cmbvalue = string.Empty;

                collectionView.Filter = o =>
                {
                    if (!string.IsNullOrEmpty(cmbchannel.Text))
                    {
                        cmbvalue = cmbchannel.Text;
                        return true;
                    }
                    return false;
                };

                Getselectedvalue(cmbvalue);

                lblchannalwarning.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex) { Log.WriteExceptionLog("Exception :" + ex.Message); }
        }

        /// <summary>
        /// Empty or null text restores the full list for the band, and ALL_CHANNELS leaves the list
        /// untouched. Any other text narrows the list if it equals one of the current items, or
        /// restores the full list if it does not. Band 2 example: "7" narrows the list to
        /// ALL_CHANNELS and 7–14, while "70" matches nothing and brings back 1–11.
        /// </summary>
        private void Getselectedvalue(string selectedvalue)
        {
            try
            {
                if (!(selectedvalue == null || selectedvalue == ""))
                {
                    //This is to check that input data is not equal to Allchannels
                    if (selectedvalue != ALL_CHANNELS)
                    {
                        bool isexistinlist = false;
                        // The match runs against whatever list is currently bound, which may
                        // already be a narrowed one.
                        foreach (object item in cmbchannel.ItemsSource)
                        {
                            if (item.ToString() == selectedvalue)
                            {
                                SelectingsreachedchannelRange(selectedvalue);
                                isexistinlist = true;
                                break;
                            }
                        }
                        if (isexistinlist == false)
                        {
                            SelectingchannelRange();
                        }
                    }
                }
                else
                {
                    SelectingchannelRange();
                }
            }
            catch (Exception ex) 
            { 
                Log.WriteExceptionLog("Exception :" + ex.Message); 
            }
        }

        /// <summary>
        /// Rejects the whole typed text if it contains any non-digit character, leaving only digits
        /// in the channel box.
        /// </summary>
        private void cmbchannel_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Prompts only when inputs changed since the last save. Choosing Cancel keeps the window
        /// open. If the prompt throws, e.Cancel stays false and the window closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if ((IsinputsChanged) && (!isdataSaved))
                {
                    if (ShowMessage().Equals(System.Windows.MessageBoxResult.Cancel))
                        e.Cancel = true;
                }
            }
            catch(Exception ex) 
            { 
                Log.WriteExceptionLog("Exception :" + ex.Message); 
            }
            // The main window's blur is removed only when the close actually goes ahead.
            if (!e.Cancel)
            {
                utilityRepository.DisableblureffectonMainwindow();
            }
        }

        /// <summary>
        /// Owned by this window, with Cancel passed as the default result. Window_Closing treats
        /// any result other than Cancel as permission to close.
        /// </summary>
        private MessageBoxResult ShowMessage()
        {
            string pendingchangesmsg = Global.rmLookup.GetString("war_Pendingchanges");
            Log.Info("WiFi pending changes warning message - " + pendingchangesmsg);
            MessageBoxButton button = MessageBoxButton.OKCancel;
            MessageBoxImage icon = MessageBoxImage.Warning;
            return System.Windows.MessageBox.Show(this, pendingchangesmsg, Global.APPNAME, button, icon
                                    , MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Showing and hiding the group-management controls here is how ResetAdvancedSettings makes
        /// them visible for security indices 3 and 4.
        /// </summary>
        private void btntogglepmf_Checked(object sender, RoutedEventArgs e)
        {
                if (isChangeevent)
                {
                    Checkinginputschanges();
                }
                lblgroupmgmt.Visibility = Visibility.Visible;
                cmbgroupmgmt.Visibility = Visibility.Visible;
        }

        private void btntogglepmf_Unchecked(object sender, RoutedEventArgs e)
        {
                if (isChangeevent)
                {
                    Checkinginputschanges();
                }

                lblgroupmgmt.Visibility = Visibility.Collapsed;
                cmbgroupmgmt.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the password again if the pointer leaves the button while the press is held, so
        /// the text does not stay revealed.
        /// </summary>
        private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
        {
            Hidepassword();
        }
        /// <summary>
        /// Brings back the password box whose plain-text twin Showpassword made visible.
        /// </summary>
        private void Hidepassword()
        {
            // Switches one pair per call, in the order 1, 2, then the unsuffixed field.
            // Showpassword checks the same order, so a press and its release act on the same pair.
            if (txtwlanhiddenpassword1.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword1.Visibility = Visibility.Hidden;
                txtwlanpassword1.Visibility = Visibility.Visible;
                txtwlanpassword1.Focus();
            }
            else if (txtwlanhiddenpassword2.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword2.Visibility = Visibility.Hidden;
                txtwlanpassword2.Visibility = Visibility.Visible;
                txtwlanpassword2.Focus();
            }
            else if (txtwlanhiddenpassword.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword.Visibility = Visibility.Hidden;
                txtwlanpassword.Visibility = Visibility.Visible;
                txtwlanpassword.Focus();
            }
        }

        /// <summary>
        /// Reveals the password while the eye button is held by copying the PasswordBox text into
        /// its TextBox twin and swapping their visibility. The copy is one-way: Hidepassword does
        /// not write the TextBox text back.
        /// </summary>
        private void Showpassword()
        {
            if (txtwlanpassword1.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword1.Visibility = Visibility.Visible;                
                txtwlanpassword1.Visibility = Visibility.Hidden;
                txtwlanhiddenpassword1.Text = txtwlanpassword1.Password;
            }
            else if (txtwlanpassword2.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword2.Visibility = Visibility.Visible;                
                txtwlanpassword2.Visibility = Visibility.Hidden;
                txtwlanhiddenpassword2.Text = txtwlanpassword2.Password;
            }
            else if (txtwlanpassword.Visibility == Visibility.Visible)
            {
                txtwlanhiddenpassword.Visibility = Visibility.Visible;                
                txtwlanpassword.Visibility = Visibility.Hidden;
                txtwlanhiddenpassword.Text = txtwlanpassword.Password;
            }
        }

        /// <summary>
        /// Preview events run before the Button handles the press, so the reveal starts as soon as
        /// the mouse goes down.
        /// </summary>
        private void ImgShowHide_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Showpassword();
        }

        private void ImgShowHide_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Hidepassword();
        }

        /// <summary>
        /// Same digit-only rule as the channel box.
        /// </summary>
        private void txtTLSAutoGenRenewPeriod_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex obj = new Regex("[^0-9]+");
            e.Handled = obj.IsMatch(e.Text);
        }

        /// <summary>
        /// In a WPF TextBox, Space does not reach PreviewTextInput, so it has to be blocked on key
        /// down instead.
        /// </summary>
        private void txtTLSAutoGenRenewPeriod_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Checking for Space key
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
