/*
 * Fills a window that shows one stored Wi-Fi profile. Both constructors load localized label and
 * tooltip text and make Escape close the window; the second one also stores a callback.
 * Loadwifidetails reads the entry at Global.Selectedindex from
 * Global.provisioningData.wifiDetails. It fills the security type, EAP method, band, channel, PMF,
 * credential and cipher controls, casting the profile to the class that matches its type and EAP
 * method. The security-type combo is filled from the SecuirityTypes enum in two places, both
 * guarded by IsWindowLoaded. The Loaded handler leaves out the 192-bit entry, while Loadsecurity
 * lists all five, so there the combo index equals the enum value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenteVik.Interface;
using RenteVik.Repository;

namespace RenteVik
{
	/// <summary>
	/// Interaction logic for AddWiFi.xaml
	/// </summary>
	public partial class AddWiFi : Window
	{
		private IUtilityRepository utilityRepository;


		List<WifiDetails> wifiProfileslist = new List<WifiDetails>();
		// Here is the delegate
		private Action<WifiprofileDetails> fnAddwifiprofiles;
		private List<WifiDetails> existingwifiProfileList = new List<WifiDetails>();
		bool isdataSaved = false;
		bool Isinputsvalid = true;
		bool IsWindowLoaded;
		bool IsWindowLoadedcompletely;
		bool tabcontrolselectionChanged;
		bool IsinputsChanged = false;
		bool isChangeevent = true;

		string propertyName = string.Empty;
		string lastPath = string.Empty;

		/// <summary>
		/// Holds profile.Type of the entry being shown, as set by Loadwifidetails. The same number
		/// is written straight into securitytype_combobox.SelectedIndex, and the values 0 and 2
		/// select the personal layout.
		/// </summary>
		int selectedProfiletype = 0;

		/// <summary>
		/// First entry of both channel lists. It is also the text put into cmbchannel when the
		/// stored band is "All".
		/// </summary>
		private const string ALL_CHANNELS = "All Channels";

		/// <summary>
		/// Channels are kept as strings, so a stored channel is matched by its text. The list holds
		/// this placeholder followed by 25 channel numbers.
		/// </summary>
		private IList<string> ChannelRangefor5GHx = new List<string>() { ALL_CHANNELS, "36", "40", "44", "48", "52", "56", "60", "64", "100", "104", "108", "112", "116", "120", "124", "128", "132", "136", "140", "144", "149", "153", "157", "161", "165" };

		private IList<string> ChannelRangefor6GHx = new List<string>() { ALL_CHANNELS, "1", "5", "9", "13", "17", "21", "25", "29", "33", "37", "41", "45", "49", "53", "57", "61", "65", "69", "73", "77", "81", "85", "89", "93", "97", "101", "105", "109", "113", "117", "121", "125", "129", "133", "137", "141", "145", "149", "157", "161", "165", "169", "173", "177", "181", "185", "189", "193", "197", "201", "205", "209", "213", "217", "221", "225", "229", "233" };

		public AddWiFi()
		{
			InitializeComponent();
			utilityRepository = new UtilityRepository();
			// PreviewKeyDown tunnels from the window down to the focused control, so Escape
			// reaches HandleEsc even when a text box has focus.
			this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
			// Runs after InitializeComponent because it writes to the named controls, which exist
			// only once the XAML has been loaded.
			this.Resourcesettings();
		}

		/// <summary>
		/// Escape Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
				this.Close();
		}

		/// <summary>
		/// Method to load the resource
		/// </summary>
		private void Resourcesettings()
		{
			// Each string is fetched by key from Global.rmLookup. Labels get the text as Content,
			// and inputs and buttons get it as ToolTip.
			this.Title = Global.rmLookup.GetString("Title_wifi");
			lblssid.Content = Global.rmLookup.GetString("lblsidwifi");

			lblgroupmgmt.Content = Global.rmLookup.GetString("lblgroupmgmt");
			txtssid.ToolTip = Global.rmLookup.GetString("tt_txtssidwifi");

			// Security type
			lblsecuritytype.Content = Global.rmLookup.GetString("lblsecuritytype");
			securitytype_combobox.ToolTip = Global.rmLookup.GetString("tt_securitytype_combobox");

			// Authentication Method
			lbleapmethod.Content = Global.rmLookup.GetString("lbleapmethod");
			lblwlanpassword1.Content = Global.rmLookup.GetString("lblwlanpassword1");
			txtwlanpassword1.ToolTip = Global.rmLookup.GetString("tt_txtwlanpassword1");

			// Username //2
			lblusername2.Content = Global.rmLookup.GetString("lblusername2");
			lblwlanidentity.Content = Global.rmLookup.GetString("lblwlanidentity");

			// Username
			lblwlanusername.Content = Global.rmLookup.GetString("lblwlanusername");
			txtusername2.ToolTip = Global.rmLookup.GetString("tt_txtusername2");

			lblwlanpassword2.Content = Global.rmLookup.GetString("lblwlanpassword2");

			// Password
			lblwlanpassword.Content = Global.rmLookup.GetString("lblwlanpassword");
			txtwlanpassword.ToolTip = Global.rmLookup.GetString("tt_txtwlanpassword");

			// Password //2
			txtwlanpassword2.ToolTip = Global.rmLookup.GetString("tt_txtwlanpassword2");

			// Authentication Method
			EAPmethod_combobox.ToolTip = Global.rmLookup.GetString("tt_EAPmethod_combobox");


			// Client Certificate Password
			passwordclientcertificate.ToolTip = Global.rmLookup.GetString("tt_passwordclientcertificate");

			//AdditionalSettings
			additionalsettings.Content = Global.rmLookup.GetString("additionalsettings");
			additionalsettings.ToolTip = Global.rmLookup.GetString("tt_additionalsettings");

			// Client Private Key
			lblclientprivatekey.Content = Global.rmLookup.GetString("lblclientprivatekey");

			// Client Private Key Password
			passwordclientprivatekey.ToolTip = Global.rmLookup.GetString("tt_passwordclientprivatekey");

			// Root Certification
			lblrootcertificate.Content = Global.rmLookup.GetString("lblrootcertificate");

			lblclientcertificate.Content = Global.rmLookup.GetString("lblclientcertificate");

			// Client Private Key
			btnprivatekey.Content = Global.rmLookup.GetString("btn_browse");
			btnprivatekey.ToolTip = Global.rmLookup.GetString("tt_btnprivatekey");

			// Client Root cetificate
			btncacerificate.Content = Global.rmLookup.GetString("btn_browse");
			btncacerificate.ToolTip = Global.rmLookup.GetString("tt_btncacerificate");

			// Client Certificate
			btnclientcertificate.Content = Global.rmLookup.GetString("btn_browse");
			btnclientcertificate.ToolTip = Global.rmLookup.GetString("tt_btnclientcertificate");

			// Identity
			txtwlanidentity.ToolTip = Global.rmLookup.GetString("tt_txtwlanidentity");

			lblwlanusername.ToolTip = Global.rmLookup.GetString("tt_lblwlanusername");

			// Password
			txtwlanhiddenpassword1.ToolTip = Global.rmLookup.GetString("tt_txtwlanhiddenpassword1");

			btnSaveadditionalsettings.ToolTip = Global.rmLookup.GetString("tt_btnSaveadditionalsettings");

			btnsave.ToolTip = Global.rmLookup.GetString("tt_btnsave");
			// The save button shows the text stored under the "btnadd" key.
			btnsavetext.Text = Global.rmLookup.GetString("btnadd");

			lblband.Content = Global.rmLookup.GetString("lblband");
			cmbband.ToolTip = Global.rmLookup.GetString("tt_cmbband");

			lblchannel.Content = Global.rmLookup.GetString("lblchannel");
			cmbchannel.ToolTip = Global.rmLookup.GetString("tt_cmbchannel");

			lblpairwise.Content = Global.rmLookup.GetString("lblpairwise");
			cmbpairwise.ToolTip = Global.rmLookup.GetString("tt_cmbpairwise");


			lblgroupwise.Content = Global.rmLookup.GetString("lblgroupwise");
			cmbgroupwise.ToolTip = Global.rmLookup.GetString("tt_cmbgroupwise");

			lblpmf.Content = Global.rmLookup.GetString("lblpmf");
			
			btnback.Content = Global.rmLookup.GetString("btnback");
			btnback.ToolTip = Global.rmLookup.GetString("tt_btnback");

			txtwlanusername.ToolTip = Global.rmLookup.GetString("tt_txtwlanusername");

			lblwap3sae_frg_warning.Content = Global.rmLookup.GetString("war_WPA3_FRG"); 

			// Auto TLS generation
			lblTLSAutoGeneration.Content = Global.rmLookup.GetString("lblTLSAutoGenTitle");

			//  Renewal Period
			lblTLSAutoGenRenewPeriod.Content = Global.rmLookup.GetString("lblTLSAutoGenRenewPeriod");

			// ADCS Name
			lblAutoGenADCSName.Content = Global.rmLookup.GetString("lblTLSAutoGenADCSName");

			// ADCS Template Name
			lblAutoGenADCSTemplateName.Content = Global.rmLookup.GetString("lblTLSAutoGenADCSTemplateName");
			
			// Root CA Cert Name
			lblAutoGenRootCACertName.Content = Global.rmLookup.GetString("lblTLSAutoGenRootCaCertName");

			lblTLSAutoGenWarning.Content = Global.rmLookup.GetString("WarTLSAutoGenSingleProfile");
			
			lblAutoGenADCSNameWarning.Content = Global.rmLookup.GetString("WarTLSAutoGenADCSName");

			lblAutoGenADCSTemplateNamewarning.Content = Global.rmLookup.GetString("WarTLSAutoGenADCSTemplateName");

			lblAutoGenRootCACertNameWarning.Content= Global.rmLookup.GetString("WarTLSAutoGenRootCertName");

			// These four tooltips are literal English strings, not resource lookups. In the
			// example, a 90-day certificate with a 30-day renew period starts renewal on day 60.
			txtTLSAutoGenRenewPeriod.ToolTip = "Enter Auto Renew Period (in days) to be used for renewal of Wi-Fi TLS certificates before expiry.\nExample: Suppose if the 'Auto Renew Period' is set to 30 days and the certificate validity is 90 days,\nthen the system will initiate certificate renewal process starting from 30 days prior to the expiration date.";

			txtAutoGenADCSName.ToolTip = "Active Directory Certificate Services name";
			
			txtAutoGenADCSTemplateName.ToolTip = "Active Directory Certificate Services certificate template name";
			
			txtAutoGenRootCACertName.ToolTip = "Active Directory Certificate Services ca certificate name";
		}
		private void Loadwifidetails()
		{
			Log.Info("Loading WiFi details.");
			try
			{
				// An index outside wifiDetails throws here, and the catch at the end of the method
				// only logs it.
				int index = Global.Selectedindex;
				selectedProfiletype = Global.provisioningData.wifiDetails[index].profile.Type;

				// The security combo is filled before any SelectedIndex is assigned below.
				// Loadsecurity lists all five enum values, so type 0 is WPA2_Personal and type 2
				// is WPA3_SAE.
				Loadsecurity();
				LoadEAP();
				// Personal types get the personal layout before the stored type is selected. The
				// same layout calls are repeated inside the SSID branch.
				if ((selectedProfiletype == 0) || (selectedProfiletype == 2))
				{
					ClearWLANInputs();
					SetTaborder(0);
					Hidecontrols();
					ShowControlsPersonal();
				}
				// The stored type is selected before the band block for every profile, because the
				// selection change resets band, channel and PMF.
				securitytype_combobox.SelectedIndex = selectedProfiletype;

				// Stored values are copied into the controls only when the SSID box is still
				// empty. Otherwise the else branch at the end only resets the layout to personal.
				if (txtssid.Text == string.Empty) // if no data is there in ssid
				{
					txtssid.Text = Global.provisioningData.wifiDetails[index].SSID;
					string band = Global.provisioningData.wifiDetails[index].Band;
					string pairwise = Global.provisioningData.wifiDetails[index].Pairwise;
					string groupwise = Global.provisioningData.wifiDetails[index].Groupwise;
					string channel = Global.provisioningData.wifiDetails[index].Channel;

					// Maps the band text to a cmbband index that follows bandTypes, where 0 is the
					// Select placeholder. For example, "5GHZ" selects index 3 and the stored
					// channel text. Any other string leaves the band as it is.
					switch (band)
					{
						case "All":
							cmbband.SelectedIndex = 1;
							cmbchannel.Text = ALL_CHANNELS;
							break;

						case "2.4GHZ":
							cmbband.SelectedIndex = 2;
							cmbchannel.Text = channel;
							break;

						case "5GHZ":
							cmbband.SelectedIndex = 3;
							cmbchannel.Text = channel;
							break;
						case "6GHZ":
							cmbband.SelectedIndex = 4;
							cmbchannel.Text = channel;
							break;
					}

					if (Global.provisioningData.wifiDetails[index].Pmf)
					{
						btntogglepmf.IsChecked = true;
					}
					else
					{
						btntogglepmf.IsChecked = false;
					}

					//Personal and WPA2 personal
					if ((selectedProfiletype == 0) || (selectedProfiletype == 2)) //if securitytype = personal or WPA2 personal
					{
						ClearWLANInputs();
						SetTaborder(0);
						Hidecontrols();
						ShowControlsPersonal();
						securitytype_combobox.SelectedIndex = selectedProfiletype;
						txtwlanpassword1.Password = ((PersonalWifi)(Global.provisioningData.wifiDetails[index].profile)).Password;
					}
					else if (((EnterpriseWifi)Global.provisioningData.wifiDetails[index].profile).EAPmethod == "Enterprise-TTLS")
					{
						ClearWLANInputs();
						Hidecontrols();
						SetTaborder(0);
						ShowControlsTTLS();
						securitytype_combobox.SelectedIndex = selectedProfiletype;
						// The EAP combo positions 0, 1 and 2 follow the EAPTypes order: TTLS, TLS
						// and PEAP.
						EAPmethod_combobox.SelectedIndex = 0; // TTLS

						txtclientcertificate.Text = ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[index].profile).ClientCertificate;
						txtclientprivatekey.Text = ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[index].profile).ClientPrivateKey;
						txtcacertificate.Text = ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[index].profile).CACertificatePath;
						txtwlanpassword.Password = ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[index].profile).Password;
						txtwlanusername.Text = ((EnterpriseTTLSWifi)Global.provisioningData.wifiDetails[index].profile).Username;
					}
					else if (((EnterpriseWifi)Global.provisioningData.wifiDetails[index].profile).EAPmethod == "Enterprise-TLS")
					{
						ClearWLANInputs();
						// The argument to SetTaborder differs by branch: 0 for personal and TTLS,
						// 2 for TLS and 3 for PEAP.
						SetTaborder(2);
						Hidecontrols();
						ShowControlsTLS();
						securitytype_combobox.SelectedIndex = selectedProfiletype;
						EAPmethod_combobox.SelectedIndex = 1; // TLS

						txtclientcertificate.Text = ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[index].profile).ClientCertificate;
						txtclientprivatekey.Text = ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[index].profile).ClientPrivateKey;
						txtcacertificate.Text = ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[index].profile).CACertificatePath;
						txtwlanidentity.Text = ((EnterpriseTLSWifi)Global.provisioningData.wifiDetails[index].profile).Identity;

						// Load Auto TLS Generation Data
						if (Global.provisioningData.wifiDetails[index].autoGen.EnableAutoGenCerts)
                        {
							TgleTLSAutoGeneration.IsChecked = true;
							txtTLSAutoGenRenewPeriod.Text = Global.provisioningData.wifiDetails[index].autoGen.RenewPeriod.ToString();
							txtAutoGenADCSName.Text = Global.provisioningData.wifiDetails[index].autoGen.ADCSName;
							txtAutoGenADCSTemplateName.Text = Global.provisioningData.wifiDetails[index].autoGen.ADCSTemplateName;
							txtAutoGenRootCACertName.Text = Global.provisioningData.wifiDetails[index].autoGen.RootCACertName;
						}
					}
					else //Enterprise PEAPV0
							{
						ClearWLANInputs();
						SetTaborder(3);
						Hidecontrols();
						ShowControlsPEAPV0();
						securitytype_combobox.SelectedIndex = selectedProfiletype;
						EAPmethod_combobox.SelectedIndex = 2; // PEAP
						txtcacertificate.Text = ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[index].profile).CACertificatePath;
						txtusername2.Text = ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[index].profile).Username;
						txtwlanpassword2.Password = ((EnterprisePEAPWifi)Global.provisioningData.wifiDetails[index].profile).Password;
					}
					// The cipher combos are refilled after the security type has been selected and
					// before their indices are chosen below.
					LoadPairwise();
					LoadGroupMgmt();

					// Security indices 0 to 2 take the CCMP/TKIP choices at positions 1 to 3,
					// matching the pairwiseTypes values. A string not listed leaves the current
					// selection unchanged.
					if ((securitytype_combobox.SelectedIndex == 0) || (securitytype_combobox.SelectedIndex == 1) || (securitytype_combobox.SelectedIndex == 2))
					{
						switch (pairwise)
						{

							case "CCMP":
								cmbpairwise.SelectedIndex = 1;
								break;
							case "TKIP":
								cmbpairwise.SelectedIndex = 2;
								break;
							case "CCMP_TKIP":
								cmbpairwise.SelectedIndex = 3;
								break;

						}

						switch (groupwise)
						{

							case "CCMP":
								cmbgroupwise.SelectedIndex = 1;
								break;
							case "TKIP":
								cmbgroupwise.SelectedIndex = 2;
								break;
							case "CCMP_TKIP":
								cmbgroupwise.SelectedIndex = 3;
								break;

						}

						// Only "BIP_CMAC_128" changes the group management combo here, to position
						// 1.
						if (Global.provisioningData.wifiDetails[index].Groupmgmt == "BIP_CMAC_128")
						{
							cmbgroupmgmt.SelectedIndex = 1;
						}

					}
					else
					{
						// Index 3 maps GCMP_256 to position 1 and GCMP_CCMP to position 2. These
						// are positions in the refilled combo, not the enum values 5 and 7.
						if (securitytype_combobox.SelectedIndex == 3)
						{
							switch (pairwise)
							{

								case "GCMP_256":
									cmbpairwise.SelectedIndex = 1;
									break;
								case "GCMP_CCMP":
									cmbpairwise.SelectedIndex = 2;
									break;
							}

							switch (groupwise)
							{

								case "GCMP_256":
									cmbgroupwise.SelectedIndex = 1;
									break;
								case "GCMP_CCMP":
									cmbgroupwise.SelectedIndex = 2;
									break;
							}
							switch (Global.provisioningData.wifiDetails[index].Groupmgmt)
							{

								case "BIP_GMAC_256":
									cmbgroupmgmt.SelectedIndex = 1;
									break;
								case "BIP_GMAC_CMAC":
									cmbgroupmgmt.SelectedIndex = 2;
									break;
							}
						}
						else
						{
							// Index 4 ignores the stored cipher strings. It sets fixed positions
							// and disables all three combos, so the user cannot change them.
							if (securitytype_combobox.SelectedIndex == 4)
							{
								cmbpairwise.SelectedIndex = 5;
								cmbgroupwise.SelectedIndex = 5;
								cmbgroupmgmt.SelectedIndex = 1;
								cmbpairwise.IsEnabled = false;
								cmbgroupwise.IsEnabled = false;
								cmbgroupmgmt.IsEnabled = false;
							}
						}
					}
				}
				else //if ssid and other info is there
				{
					ClearWLANInputs();
					SetTaborder(0);
					Hidecontrols();
					ShowControlsPersonal();
				}
			}
			catch(Exception ex)
			{
				// Only the message is logged. The window stays open with whatever fields were
				// filled before the exception.
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}
		/// <summary>
		/// Method to load the screen with corresponding details
		/// </summary>
		/// <param name="fnaddwifiprofiles"></param>
		public AddWiFi(Action<WifiprofileDetails> fnaddwifiprofiles)
		{
			InitializeComponent();
			utilityRepository = new UtilityRepository();
			this.fnAddwifiprofiles = fnaddwifiprofiles;
			this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
			this.Resourcesettings();
		}
		/// <summary>
		/// To set combobox items
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Securitytype_combobox_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// Both loaders skip their work when IsWindowLoaded is set, so they do not clear a
				// combo that already holds a selection.
				if (!this.IsWindowLoaded)
				{
					Log.Debug("Loading secuirity types");
					securitytype_combobox.Items.Clear();

					// Each enum value becomes a Secuitytype whose Id is the numeric value and
					// whose Name is the enum name.
					var securitytype = Enum.GetValues(typeof(SecuirityTypes)).Cast<SecuirityTypes>().Select(t => new Secuitytype { Id = (int)t, Name = t.ToString() });

					// The comparison runs before the underscores are replaced, while item.Name
					// still matches ToString.
					string wap3sae = SecuirityTypes.WPA3_Enterprise_192bit.ToString(); //WPA3-Enterprise-192bit;

					foreach (var item in securitytype)
					{
						if (item.Name != wap3sae)
						{
							// For display, for example, WPA2_Personal becomes WPA2-Personal.
							item.Name = item.Name.Replace('_', '-');
							securitytype_combobox.Items.Add(item);
						}
					}

					// The first entry is selected before the cipher lists are filled and the
					// advanced settings are reset.
					securitytype_combobox.SelectedIndex = 0;

					LoadGroupMgmt();

					LoadPairwise();

					ResetAdvancedSettings();
				}
			}
			catch(Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}
		/// <summary>
		/// Load the security types 
		/// </summary>
		private void Loadsecurity()
		{
			try
			{
				if (!this.IsWindowLoaded)
				{
					Log.Debug("Loading secuirity types");
					securitytype_combobox.Items.Clear();

					var securitytype = Enum.GetValues(typeof(SecuirityTypes)).Cast<SecuirityTypes>().Select(t => new Secuitytype { Id = (int)t, Name = t.ToString() });

					// Unlike the Loaded handler, this keeps all five values. The combo index
					// therefore equals the enum value, which Loadwifidetails relies on when it
					// reuses the stored type as an index.
					foreach (var item in securitytype)
					{
						item.Name = item.Name.Replace('_', '-');
						securitytype_combobox.Items.Add(item);
					}

					securitytype_combobox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				Log.WriteExceptionLog("Exception :" + ex.Message);
			}
		}
	}
}
