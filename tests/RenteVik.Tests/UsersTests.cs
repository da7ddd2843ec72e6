/*
 * Adds users to the session's Global.provisioningData, then checks the Utils counters for each
 * authentication type and the USERS, GLOBAL and ACTIVEDIRECTORY parts that WriteXML produces.
 * DigestUser is the shared helper that PackageTests also uses to add an administrator.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RenteVik.Utilities;
using Xunit;

namespace RenteVik.Tests
{
    public class UsersTests : TestFolders
    {
        /// <summary>
        /// The password is Pass# plus the name, enable defaults to 1, and the role goes in as its
        /// enum's integer value.
        /// </summary>
        internal static DASHAuthentication DigestUser(string name, roleTypes role, int enable = 1) => new DASHAuthentication
        {
            AuthenticationType = DASHAuthentication.AuthenticationTypes.Digest,
            digestUser = new DASHAuthentication.DigestUser { DASHUsername = name, Password = "Pass#" + name, EnableUser = enable, RoleID = (int)role }
        };

        [Fact]
        public void UsersAreCountedByTheirAuthenticationType()
        {
            var users = Global.provisioningData.dashAuthentications;
            users.Add(DigestUser("admin", roleTypes.Administrator));
            users.Add(DigestUser("operator", roleTypes.Standard));
            users.Add(new DASHAuthentication { AuthenticationType = DASHAuthentication.AuthenticationTypes.ADDomain });
            users.Add(new DASHAuthentication { AuthenticationType = DASHAuthentication.AuthenticationTypes.DASHCertificate });
            // An entry with no type set falls under none of the three counters, so these five
            // users give counts of 2, 1 and 1.
            users.Add(new DASHAuthentication());

            Assert.Equal(2, Utils.GetDashDigestUserCount());
            Assert.Equal(1, Utils.GetADUserCount());
            Assert.Equal(1, Utils.GetCertAuthUserCount());
        }

        [Fact]
        public void WriteXMLWritesTheDigestUsersWithTheirRolesAndTheActiveDirectoryGroup()
        {
            var users = Global.provisioningData.dashAuthentications;
            users.Add(DigestUser("admin", roleTypes.Administrator));
            users.Add(DigestUser("viewer", roleTypes.ReadOnly, enable: 0));
            users.Add(new DASHAuthentication
            {
                AuthenticationType = DASHAuthentication.AuthenticationTypes.ADDomain,
                adDetails = new DASHAuthentication.ADDetails { UserPN = "svc@corp", ServicePwd = "pw", SID = "S-1-5-21" }
            });
            // The users live only on the session data, while the ports and company name go on this
            // separate object; the written file draws on both.
            var data = new ProvisioningData { Companyname = "Org" };
            data.ports.httpPortNumber = 623;
            data.ports.httpsPortNumber = 664;
            string file = Path.Combine(Root, "dash.xml");

            new WriteXML(file, true).WriteDASHConfigXML(data);

            XElement target = XDocument.Load(file).Root.Element("MANAGEMENTTARGET");
            var written = target.Element("USERS").Elements("USER").Select(u => (string)u.Element("USERID") + "|" + (string)u.Element("ENABLE")
                + "|" + (string)u.Element("ROLES").Element("ROLE") + "|" + (string)u.Element("ORGANIZATION"));
            // Enable values of 1 and 0 become true and false, roles are written as their role
            // names, and the Active Directory entry adds no USER element.
            Assert.Equal(new[] { "admin|true|Administrator Role|Org", "viewer|false|ReadOnly Role|Org" }, written);
            Assert.Equal("623", (string)target.Element("GLOBAL").Element("HTTP").Element("TCPIPPORT"));
            Assert.Equal("664", (string)target.Element("GLOBAL").Element("HTTPS").Element("TCPIPPORT"));
            // The AD user's SID is written as the only OBJECTSID in the ACTIVEDIRECTORY section.
            Assert.Equal("S-1-5-21", (string)target.Element("ACTIVEDIRECTORY").Descendants("OBJECTSID").Single());
        }
    }
}
