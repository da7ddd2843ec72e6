/*
 * Holds plain data records: users, roles, alerts, domains, dashboard profile rows, id-and-name
 * pairs for selection lists, and network setting inputs. Properties read and write their backing
 * fields directly, with no validation and no change notification, so a bound WPF control won't
 * refresh when a value is set from code.
 */
using System.Collections.Generic;

namespace RenteVik
{


    /// <summary>
    /// Every field except the two bools is a string, including Index and ADRenewPeriod, so numeric
    /// values are kept as text and are not checked here.
    /// </summary>
    public class User
    {
        private string _userName;
        private string _password;
       
        private string _role;
        private bool _isenabled;
        private string _index;
        private string _editmode;
        private string _organization;
        private string _usersl;
        private string _domainname;
        private string _sid;
        private string _servicepwd;
        private string _userprinciplename;
        private bool _enabledomainuser;
        private string _iADRenewPeriod;

        public string Username
        {
            get { return _userName; }
            set { this._userName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { this._password = value; }
        }
        public string Domainname
        {
            get { return _domainname; }
            set { this._domainname = value; }
        }
        public bool EnableDomainuser
        {
            get { return _enabledomainuser; }
            set { this._enabledomainuser = value; }
        }
        public string SID
        {
            get { return _sid; }
            set { this._sid = value; }
        }
        public string ServicePWD
        {
            get { return _servicepwd; }
            set { this._servicepwd = value; }
        }
        public string UserPN
        {
            get { return _userprinciplename; }
            set { this._userprinciplename = value; }
        }
        public string ADRenewPeriod
        {
            get { return _iADRenewPeriod; }
            set { this._iADRenewPeriod = value; }
        }

        public string Role
        {
            get { return _role; }
            set { this._role = value; }
        }

        public bool Enable
        {
            get { return _isenabled; }
            set { this._isenabled = value; }
        }

        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Organization
        {
            get { return _organization; }
            set { _organization = value; }
        }

        public string Usersl
        {
            get { return _usersl; }
            set { this._usersl = value; }
        }

        public string Editmode
        {
            get { return _editmode; }
            set { this._editmode = value; }
        }

        /// <summary>
        /// The parameter order (username, password, role, Index, Editmode, Organization,
        /// Domainname, SID) differs from the assignment order, so positional callers must follow
        /// the signature. Enable, Usersl, ServicePWD, UserPN, EnableDomainuser and ADRenewPeriod
        /// are not set here, so the strings stay null and the bools false until assigned.
        /// </summary>
        public User(string username,string password,
                    string role,string Index,string Editmode,string Organization,string Domainname,string SID)
        {
            this._userName = username;
            this._password = password;
            this._role = role;
            this._domainname = Domainname;
            this._sid = SID;
            this._index = Index;
            this._editmode = Editmode;
            this._organization = Organization;
        }

    }

    public class WifiprofileDetails
    {

        public WifiprofileDetails(string condition)
        {

        }



    }


    ///Class : RoleType
    ///Function : This will used to return the roletype 	id and name which need to bind with roletypecombo box.
    public class Roletype
    {
        /// <summary>
        /// These public fields are the same storage as Id and Name, and binding paths must use the
        /// properties because WPF binding does not read fields.
        /// </summary>
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }


    ///Class : DashProfiles
    ///Function : This will used to return the wifiprofile, true option, false option flag group name and is mandaroty flag which added in the dashboard view.
    public class DashProfiles
    {
        /// <summary>
        /// ismandatory is a string rather than a bool, so it is stored exactly as given.
        /// </summary>
        public string profiles { get; set; }
        public bool isSelected { get; set; }
        public string ismandatory { get; set; }
        public int index { get; set; }
        public DashProfiles(string Profile, bool isselected, string Ismandatory, int Index)
        {
            profiles = Profile;
            isSelected = isselected;
            ismandatory = Ismandatory;
            index = Index;
        }

        /// <summary>
        /// Leaves profiles and ismandatory null, isSelected false and index 0 until the properties
        /// are set.
        /// </summary>
        public DashProfiles() { }
    }

    /// <summary>
    /// Same id-and-name shape as Roletype, and Pairwisetype, Groupwisetype, GroupMgmtType and
    /// Secuitytype repeat it, each with public fields behind its properties.
    /// </summary>
    public class Bandtype
    {
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }

        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }

    public class Pairwisetype
    {
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    public class Groupwisetype
    {
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }

        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }

    public class GroupMgmtType
    {
    
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }

    public class Alert
    {
        private string _name;
        private string _destinationurl;

        private bool _isenabled;
        private string _index;
        private string _editmode;


        public string Name
        {
            get { return _name; }
            set { this._name = value; }
        }



        public string DestinationURL
        {
            get { return _destinationurl; }
            set { this._destinationurl = value; }
        }



        public bool IsEnabled
        {
            get { return _isenabled; }
            set { this._isenabled = value; }
        }

        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }


        public string Editmode
        {
            get { return _editmode; }
            set { this._editmode = value; }
        }

        /// <summary>
        /// Isenabled comes last in the signature although it is assigned before Index and Editmode,
        /// so positional callers must follow the signature.
        /// </summary>
        public Alert(string Name, string DestinationURL, string Index, string Editmode, bool Isenabled)
        {
            this._name = Name;
            this._destinationurl = DestinationURL;
            this._isenabled = Isenabled;
            this._index = Index;
            this._editmode = Editmode;
        }

        /// <summary>
        /// Leaves every string null and IsEnabled false.
        /// </summary>
        public Alert()
        {

        }
    }

    public class Domaindetail
    {
        private string _domainname;
        private string _index;
        private string _editmode;

        public string Domainname
        {
            get { return _domainname; }
            set { this._domainname = value; }
        }
        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }


        public string Editmode
        {
            get { return _editmode; }
            set { this._editmode = value; }
        }

        /// <summary>
        /// Stores all three values as given, while the empty constructor below leaves them null.
        /// </summary>
        public Domaindetail(string Domainname, string Index, string Editmode)
        {
            this._domainname = Domainname;
            this._index = Index;
            this._editmode = Editmode;

        }

        public Domaindetail()
        {

        }

    }
    public class Role
    {
        private string _roleName;
        private bool _isadmin;
        private string _sid;
        private string _index;
        private string _editmode;
        private string _admin;
        private string _rolesl;

        public string Rolename
        {
            get { return _roleName; }
            set { this._roleName = value; }
        }

        public bool Isadmin
        {
            get { return _isadmin; }
            set { this._isadmin = value; }
        }

        public string SID
        {
            get { return _sid; }
            set { this._sid = value; }
        }

        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Admin
        {
            get { return _admin; }
            set { this._admin = value; }
        }

        public string Rolesl
        {
            get { return _rolesl; }
            set { this._rolesl = value; }
        }

        public string Editmode
        {
            get { return _editmode; }
            set { this._editmode = value; }
        }

        /// <summary>
        /// Isadmin and Admin are independent values: one is a bool and the other a string, and
        /// nothing here keeps them in agreement. Rolesl is not a parameter and stays null until
        /// assigned.
        /// </summary>
        public Role(string rolename, bool isadmin, string sid, string Index, string Editmode, string admin)
        {
            this._roleName = rolename;
            this._isadmin = isadmin;
            this._sid = sid;
            this._index = Index;
            this._editmode = Editmode;
            this._admin = admin;
        }

    }
    public class Secuitytype
    {
        public int _id;
        public string _name;
        public int Id
        {
            get { return _id; }
            set { _id = value; }

        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            { _name = value; }
        }

    }

    /// <summary>
    /// Unlike the other id-and-name classes, its fields are private, so values can only be reached
    /// through Id and Name.
    /// </summary>
    public class EAPtype
    {
        private int _id;

        private string _name;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            { _name = value; }
        }
    }
    public class Aditionalsettings
    {
        /// <summary>
        /// Null until assigned, so the list must be created before any Networkinputs is added to
        /// it.
        /// </summary>
        public List<Networkinputs> Addsettings { get; set; }
    }
    /// <summary>
    /// Every value is a string, including scan_ssid, so numeric or on/off settings are stored as
    /// text. With Newtonsoft.Json's default settings, the property names, such as
    /// anonymous_identity, are used verbatim as JSON keys.
    /// </summary>
    public class Networkinputs
    {
        public string pairwise { get; set; }
        public string group { get; set; }
        public string phase1 { get; set; }
        public string scan_ssid { get; set; }
        public string anonymous_identity { get; set; }
    }

}
