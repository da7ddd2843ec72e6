/*
 * Builds the wireless profile dialog entirely in code and then sets its starting state.
 * InitializeComponent creates every control and attaches its handlers. It stacks the controls into
 * the security and credential panel, the band, channel and cipher panel, and a root panel for the
 * remaining buttons and labels, all inside a vertical ScrollViewer. Window_Loaded and
 * Window_Closing (AddWiFi.Save.cs, AddWiFi.AdvancedSettings.cs) rely on those controls and
 * handlers already existing.
 */
using MaterialDesignThemes.Wpf;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RenteVik
{
    public partial class AddWiFi : Window
    {
        /// <summary>
        /// Makes InitializeComponent return early on a second call instead of creating a second set
        /// of controls and attaching every handler twice.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// btnback makes this border visible again when leaving the advanced grid.
        /// </summary>
        internal Border boderwifisettings;
        internal Label lblsecuritytype;
        /// <summary>
        /// Its SelectedIndex (0–4) decides the cipher lists, the preset values, and whether the
        /// three cipher combos mirror each other.
        /// </summary>
        internal ComboBox securitytype_combobox;
        internal Label lblwap3sae_frg_warning;
        internal Label lbleapmethod;
        internal ComboBox EAPmethod_combobox;
        internal Label lblrootcertificate;
        internal TextBox txtcacertificate;
        internal Button btncacerificate;
        internal Label lblclientcertificate;
        internal TextBox txtclientcertificate;
        internal PasswordBox passwordclientcertificate;
        internal Label lblclientprivatekey;
        internal TextBox txtclientprivatekey;
        internal PasswordBox passwordclientprivatekey;
        internal Label lblwlanpassword;
        internal PasswordBox txtwlanpassword;
        /// <summary>
        /// Starts Hidden. It is the plain-text twin of txtwlanpassword, swapped in and out by
        /// Showpassword and Hidepassword; the same holds for the suffixed pairs 1 and 2.
        /// </summary>
        internal TextBox txtwlanhiddenpassword;
        internal Label lblwlanusername;
        internal Label lblwlanidentity;
        internal TextBox txtwlanusername;
        internal TextBox txtwlanidentity;
        internal Label lblwlanpassword5warning;
        internal Button btnclientcertificate;
        internal ToggleButton TgleTLSAutoGeneration;
        internal Label lblTLSAutoGeneration;
        internal Label lblTLSAutoGenWarning;
        internal Label lblTLSAutoGenRenewPeriod;
        /// <summary>
        /// Digit-only through its preview handlers. Its TextChanged reuses
        /// Txtwlanidentity_TextChanged.
        /// </summary>
        internal TextBox txtTLSAutoGenRenewPeriod;
        internal Label lblTLSAutoGenRenewWarning;
        internal Label lblAutoGenADCSName;
        internal TextBox txtAutoGenADCSName;
        internal Label lblstarmarkADCSTempName;
        internal Label lblAutoGenADCSNameWarning;
        internal Label lblAutoGenADCSTemplateName;
        internal TextBox txtAutoGenADCSTemplateName;
        internal Label lblAutoGenADCSTemplateNamewarning;
        internal Label lblAutoGenRootCACertName;
        internal TextBox txtAutoGenRootCACertName;
        internal Label lblAutoGenRootCACertNameWarning;
        internal Label lblssid;
        internal TextBox txtssid;
        internal Label lblwlanpassword1;
        internal PasswordBox txtwlanpassword1;
        internal TextBox txtwlanhiddenpassword1;
        internal Label lblusername2;
        internal TextBox txtusername2;
        internal Label lblwlanpassword2;
        internal PasswordBox txtwlanpassword2;
        internal TextBox txtwlanhiddenpassword2;
        internal Label lblwlanpassword2warning;
        internal Button btnprivatekey;
        internal Label lblstarmark1;
        internal Label lblstarmark2;
        internal Label lblstarmark3;
        internal Label lblstarmark4;
        internal Label lblstarmarkIdentity;
        internal Button btnimage2;
        /// <summary>
        /// Content of btnimage2. btnimage1 carries passwordeye in the same way; both buttons reveal
        /// the password while pressed.
        /// </summary>
        internal PackIcon passwordeye1;
        internal Label lblstarmark5;
        internal Button btnimage1;
        internal PackIcon passwordeye;
        internal Label lblwlanpassword4warning;
        internal Label lblwlanpassword3warning;
        internal Label lblidentitywarning;
        internal Label lblssidwarning;
        internal Label lblwlanpassword6warning;
        internal Button additionalsettings;
        /// <summary>
        /// Starts Hidden. cmbchannel_Loaded does nothing unless this grid is Visible.
        /// </summary>
        internal Grid grdadditionalsettings;
        internal Label lblband;
        internal Border borderband;
        /// <summary>
        /// SelectedIndex values are positions in the list LoadBands builds, with _6GHZ left out.
        /// </summary>
        internal ComboBox cmbband;
        internal Label lblbandwarning;
        internal Border borderchannel;
        /// <summary>
        /// Editable. Its items come from ItemsSource, which the channel methods replace, not from
        /// Items.
        /// </summary>
        internal ComboBox cmbchannel;
        internal Button btnimage;
        internal PackIcon eye;
        /// <summary>
        /// Cleared by the band, channel-selection and key handlers.
        /// </summary>
        internal Label lblchannalwarning;
        internal TextBox txtVisiblePasswordbox;
        internal Label lblchannel;
        internal Border borderpairwise;
        /// <summary>
        /// Filled with Items.Add by LoadPairwise together with cmbgroupwise. At security index 3 it
        /// is kept at the same index as cmbgroupwise and cmbgroupmgmt.
        /// </summary>
        internal ComboBox cmbpairwise;
        internal Border bordergroupwise;
        internal ComboBox cmbgroupwise;
        internal Label lblpairwise;
        internal Label lblgroupwise;
        internal Label lblgroupmgmt;
        internal Border bordergroupmgmt;
        internal ComboBox cmbgroupmgmt;
        internal Label lblsucess;
        internal Button btnback;
        internal Label lblselectgroupwisewarning;
        internal Label lblselectpairwisewarning;
        /// <summary>
        /// Checked shows the group-management label and combo; Unchecked hides them.
        /// </summary>
        internal ToggleButton btntogglepmf;
        internal Label lblpmf;
        /// <summary>
        /// Hidden while the advanced grid is shown and made visible again by btnback.
        /// </summary>
        internal Button btnsave;
        internal TextBlock btnsavetext;
        internal Button btnSaveadditionalsettings;

        /// <summary>
        /// Each control is created and its handlers are attached before it is placed in a panel.
        /// The order of each AddChildren argument list is the top-to-bottom order in its
        /// StackPanel, so moving a control on screen means moving it in that list. btnimage1 and
        /// btnimage2 share the same three show/hide handlers, and cmbchannel reuses cmbband_KeyUp.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            Loaded += Window_Loaded;
            Closing += Window_Closing;

            boderwifisettings = new Border();
            var wifiSettingsPanel = new StackPanel();
            boderwifisettings.Child = wifiSettingsPanel;

            lblsecuritytype = new Label();
            securitytype_combobox = new ComboBox { DisplayMemberPath = "Name" };
            securitytype_combobox.Loaded += Securitytype_combobox_Loaded;
            securitytype_combobox.SelectionChanged += Securitytype_combobox_SelectionChanged;
            lblwap3sae_frg_warning = new Label();
            lbleapmethod = new Label();
            EAPmethod_combobox = new ComboBox { DisplayMemberPath = "Name" };
            EAPmethod_combobox.Loaded += EAPmethod_combobox_Loaded;
            EAPmethod_combobox.SelectionChanged += EAPmethod_combobox_SelectionChanged;
            lblrootcertificate = new Label();
            txtcacertificate = new TextBox();
            txtcacertificate.MouseMove += Txtcacertificate_MouseMove;
            btncacerificate = new Button();
            btncacerificate.Click += Btncacerificate_Click;
            lblclientcertificate = new Label();
            txtclientcertificate = new TextBox();
            txtclientcertificate.MouseMove += Txtclientcertificate_MouseMove;
            passwordclientcertificate = new PasswordBox();
            passwordclientcertificate.PasswordChanged += Passwordclientcertificate_PasswordChanged;
            lblclientprivatekey = new Label();
            txtclientprivatekey = new TextBox();
            txtclientprivatekey.MouseMove += Txtclientprivatekey_MouseMove;
            passwordclientprivatekey = new PasswordBox();
            lblwlanpassword = new Label();
            txtwlanpassword = new PasswordBox();
            txtwlanpassword.PasswordChanged += Txtwlanpassword_PasswordChanged;
            txtwlanhiddenpassword = new TextBox { Visibility = Visibility.Hidden };
            lblwlanusername = new Label();
            lblwlanidentity = new Label();
            txtwlanusername = new TextBox();
            txtwlanusername.TextChanged += Txtwlanusername_TextChanged;
            txtwlanidentity = new TextBox();
            txtwlanidentity.TextChanged += Txtwlanidentity_TextChanged;
            lblwlanpassword5warning = new Label();
            btnclientcertificate = new Button();
            btnclientcertificate.Click += Btnclientcertificate_Click;
            TgleTLSAutoGeneration = new ToggleButton();
            TgleTLSAutoGeneration.Checked += TLSAutoGeneration_Checked;
            TgleTLSAutoGeneration.Unchecked += TLSAutoGeneration_Unchecked;
            lblTLSAutoGeneration = new Label();
            lblTLSAutoGenWarning = new Label();
            lblTLSAutoGenRenewPeriod = new Label();
            txtTLSAutoGenRenewPeriod = new TextBox();
            txtTLSAutoGenRenewPeriod.PreviewKeyDown += txtTLSAutoGenRenewPeriod_PreviewKeyDown;
            txtTLSAutoGenRenewPeriod.PreviewTextInput += txtTLSAutoGenRenewPeriod_PreviewTextInput;
            txtTLSAutoGenRenewPeriod.TextChanged += Txtwlanidentity_TextChanged;
            lblTLSAutoGenRenewWarning = new Label();
            lblAutoGenADCSName = new Label();
            txtAutoGenADCSName = new TextBox();
            lblstarmarkADCSTempName = new Label();
            lblAutoGenADCSNameWarning = new Label();
            lblAutoGenADCSTemplateName = new Label();
            txtAutoGenADCSTemplateName = new TextBox();
            lblAutoGenADCSTemplateNamewarning = new Label();
            lblAutoGenRootCACertName = new Label();
            txtAutoGenRootCACertName = new TextBox();
            lblAutoGenRootCACertNameWarning = new Label();
            lblssid = new Label();
            txtssid = new TextBox();
            txtssid.TextChanged += Txtssid_TextChanged;
            lblwlanpassword1 = new Label();
            txtwlanpassword1 = new PasswordBox();
            txtwlanpassword1.PasswordChanged += Txtwlanpassword1_PasswordChanged;
            txtwlanhiddenpassword1 = new TextBox { Visibility = Visibility.Hidden };
            lblusername2 = new Label();
            txtusername2 = new TextBox();
            txtusername2.TextChanged += Txtusername2_TextChanged;
            lblwlanpassword2 = new Label();
            txtwlanpassword2 = new PasswordBox();
            txtwlanpassword2.PasswordChanged += Txtwlanpassword2_PasswordChanged;
            txtwlanhiddenpassword2 = new TextBox { Visibility = Visibility.Hidden };
            lblwlanpassword2warning = new Label();
            btnprivatekey = new Button();
            btnprivatekey.Click += Btnclientprivatekey_Click;
            lblstarmark1 = new Label();
            lblstarmark2 = new Label();
            lblstarmark3 = new Label();
            lblstarmark4 = new Label();
            lblstarmarkIdentity = new Label();
            passwordeye1 = new PackIcon();
            btnimage2 = new Button { Content = passwordeye1 };
            btnimage2.MouseLeave += ImgShowHide_MouseLeave;
            btnimage2.PreviewMouseDown += ImgShowHide_PreviewMouseDown;
            btnimage2.PreviewMouseUp += ImgShowHide_PreviewMouseUp;
            lblstarmark5 = new Label();
            passwordeye = new PackIcon();
            btnimage1 = new Button { Content = passwordeye };
            btnimage1.MouseLeave += ImgShowHide_MouseLeave;
            btnimage1.PreviewMouseDown += ImgShowHide_PreviewMouseDown;
            btnimage1.PreviewMouseUp += ImgShowHide_PreviewMouseUp;
            lblwlanpassword4warning = new Label();
            lblwlanpassword3warning = new Label();
            lblidentitywarning = new Label();
            lblssidwarning = new Label();
            lblwlanpassword6warning = new Label();

            AddChildren(wifiSettingsPanel,
                lblsecuritytype, securitytype_combobox, lblwap3sae_frg_warning,
                lbleapmethod, EAPmethod_combobox,
                lblrootcertificate, txtcacertificate, btncacerificate,
                lblclientcertificate, txtclientcertificate, passwordclientcertificate,
                lblclientprivatekey, txtclientprivatekey, passwordclientprivatekey,
                lblwlanpassword, txtwlanpassword, txtwlanhiddenpassword,
                lblwlanusername, lblwlanidentity, txtwlanusername, txtwlanidentity,
                lblwlanpassword5warning, btnclientcertificate,
                TgleTLSAutoGeneration, lblTLSAutoGeneration, lblTLSAutoGenWarning,
                lblTLSAutoGenRenewPeriod, txtTLSAutoGenRenewPeriod, lblTLSAutoGenRenewWarning,
                lblAutoGenADCSName, txtAutoGenADCSName, lblstarmarkADCSTempName, lblAutoGenADCSNameWarning,
                lblAutoGenADCSTemplateName, txtAutoGenADCSTemplateName, lblAutoGenADCSTemplateNamewarning,
                lblAutoGenRootCACertName, txtAutoGenRootCACertName, lblAutoGenRootCACertNameWarning,
                lblssid, txtssid,
                lblwlanpassword1, txtwlanpassword1, txtwlanhiddenpassword1,
                lblusername2, txtusername2,
                lblwlanpassword2, txtwlanpassword2, txtwlanhiddenpassword2, lblwlanpassword2warning,
                btnprivatekey,
                lblstarmark1, lblstarmark2, lblstarmark3, lblstarmark4, lblstarmarkIdentity,
                btnimage2, lblstarmark5, btnimage1,
                lblwlanpassword4warning, lblwlanpassword3warning, lblidentitywarning,
                lblssidwarning, lblwlanpassword6warning);

            additionalsettings = new Button();
            additionalsettings.Click += additionalsettings_Click;

            grdadditionalsettings = new Grid { Visibility = Visibility.Hidden };
            var additionalSettingsPanel = new StackPanel();
            grdadditionalsettings.Children.Add(additionalSettingsPanel);

            lblband = new Label();
            cmbband = new ComboBox { DisplayMemberPath = "Name" };
            cmbband.SelectionChanged += cmbband_SelectionChanged;
            cmbband.KeyUp += cmbband_KeyUp;
            cmbband.Loaded += cmbband_Loaded;
            borderband = new Border { Child = cmbband };
            lblbandwarning = new Label();
            cmbchannel = new ComboBox { IsEditable = true };
            cmbchannel.SelectionChanged += cmbchannel_SelectionChanged;
            cmbchannel.PreviewTextInput += cmbchannel_PreviewTextInput;
            cmbchannel.KeyUp += cmbband_KeyUp;
            cmbchannel.Loaded += cmbchannel_Loaded;
            borderchannel = new Border { Child = cmbchannel };
            eye = new PackIcon();
            btnimage = new Button { Content = eye };
            lblchannalwarning = new Label();
            txtVisiblePasswordbox = new TextBox();
            lblchannel = new Label();
            cmbpairwise = new ComboBox { DisplayMemberPath = "Name" };
            cmbpairwise.SelectionChanged += cmbpairwise_SelectionChanged;
            cmbpairwise.Loaded += cmbpairwise_Loaded;
            borderpairwise = new Border { Child = cmbpairwise };
            cmbgroupwise = new ComboBox { DisplayMemberPath = "Name" };
            cmbgroupwise.SelectionChanged += cmbgroupwise_SelectionChanged;
            cmbgroupwise.Loaded += cmbgroupwise_Loaded;
            bordergroupwise = new Border { Child = cmbgroupwise };
            lblpairwise = new Label();
            lblgroupwise = new Label();
            lblgroupmgmt = new Label();
            cmbgroupmgmt = new ComboBox { DisplayMemberPath = "Name" };
            cmbgroupmgmt.SelectionChanged += cmbgroupmgmt_SelectionChanged;
            cmbgroupmgmt.Loaded += cmbgroupmgmt_Loaded;
            bordergroupmgmt = new Border { Child = cmbgroupmgmt };

            AddChildren(additionalSettingsPanel,
                lblband, borderband, lblbandwarning,
                borderchannel, btnimage, lblchannalwarning, txtVisiblePasswordbox, lblchannel,
                borderpairwise, bordergroupwise,
                lblpairwise, lblgroupwise, lblgroupmgmt, bordergroupmgmt);

            lblsucess = new Label();
            btnback = new Button();
            btnback.Click += btnback_Click;
            lblselectgroupwisewarning = new Label();
            lblselectpairwisewarning = new Label();
            btntogglepmf = new ToggleButton();
            btntogglepmf.Checked += btntogglepmf_Checked;
            btntogglepmf.Unchecked += btntogglepmf_Unchecked;
            lblpmf = new Label();
            btnsavetext = new TextBlock();
            btnsave = new Button { Content = btnsavetext };
            btnsave.Click += btnsave_Click;
            btnSaveadditionalsettings = new Button();

            var rootPanel = new StackPanel();
            AddChildren(rootPanel,
                boderwifisettings, additionalsettings, grdadditionalsettings,
                lblsucess, btnback, lblselectgroupwisewarning, lblselectpairwisewarning,
                btntogglepmf, lblpmf, btnsave, btnSaveadditionalsettings);

            Content = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = rootPanel
            };
        }

        /// <summary>
        /// Appends in argument order, so the params order is the visual order in a StackPanel. An
        /// element that already has a parent makes Children.Add throw.
        /// </summary>
        private static void AddChildren(Panel panel, params UIElement[] elements)
        {
            foreach (var element in elements)
            {
                // Adding an element makes the panel its parent, so each control can go into only
                // one AddChildren call.
                panel.Children.Add(element);
            }
        }
    }
}
