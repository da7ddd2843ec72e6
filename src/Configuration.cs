/*
 * Plain data types describe a settings document: RootObject pairs one Configuration with a list of
 * user-and-role pairs, and Organization wraps a Configuration on its own. RootObject and the two
 * wrapper types build their nested objects in their constructors, so newly made instances have no
 * null members, while the leaf classes leave every property null or zero until it is set.
 */
using System.Collections.Generic;

namespace RenteVik
{
    public class Configuration
    {
        public string OrganizationName { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string AdminName { get; set; }
        public string ContactNumber { get; set; }
        public string Email { get; set; }
        public string CommonName { get; set; }
        public string Packagename { get; set; }
        /// <summary>
        /// Unlike the other settings, this is an integer, so it defaults to 0 rather than null.
        /// </summary>
        public int PackageType { get; set; }
        public FQDN ITAdminContact { get; set; }
        public string SecurePath { get; set; }
        public string Hostname {  get; set; }
        /// <summary>
        /// The port is held as text, and nothing here checks that it holds a number.
        /// </summary>
        public string PortNumber { get; set; }    
        public string CERT_File_Path { get; set; }
        public Configuration()
        {

        }
    }
    public class Userdetails
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Role { get; set; }
        /// <summary>
        /// The flag and the position are strings, not bool or int, so no conversion or range check
        /// happens in this class.
        /// </summary>
        public string IsEnabled { get; set; }
        public string Index { get; set; }
        public Userdetails()
        {

        }
    }
    public class Roledetails
    {
        public string Rolename { get; set; }
        /// <summary>
        /// This flag is also a string, like the user's flag.
        /// </summary>
        public string Isadmin { get; set; }
        public string SID { get; set; }
        public string Index { get; set; }
        public Roledetails()
        {

        }
    }
    /// <summary>
    /// Only the members marked DataMember belong to this contract.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class Userandroles
    {
        [System.Runtime.Serialization.DataMember]
        public Userdetails Userdetails { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Roledetails Roledetails { get; set; }

        public Userandroles()
        {
            // Both halves start as empty objects, so callers can set their fields without creating
            // them first.
            Userdetails = new Userdetails();
            Roledetails = new Roledetails();
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class RootObject
    {
        [System.Runtime.Serialization.DataMember]
        public Configuration Configuration { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<Userandroles> Userandroles { get; set; }

        public RootObject()
        {
            Configuration = new Configuration();
            // The list starts empty, not null, so pairs can be added straight away.
            Userandroles = new List<Userandroles>();
        }
    }
    public class Organization
    {
        [System.Runtime.Serialization.DataMember]
        public Configuration Configuration { get; set; }

        public Organization()
        {
            // The Configuration is created here, so it is ready to fill as soon as the
            // Organization exists.
            Configuration = new Configuration();
        }
    }
}
