/*
 * Writes an Organization through JsonSerializable and reads it back with plain Json.NET settings,
 * checking that the name, city, country and secure path come back unchanged.
 */
using Newtonsoft.Json;
using Xunit;
using static RenteVik.Jsonserializable;

namespace RenteVik.Tests
{
    public class OrganizationTests
    {
        [Fact]
        public void TheOrganisationFileReadsBackAsTheHomePageReadsIt()
        {
            Organization organization = new Organization();
            organization.Configuration.OrganizationName = "Org";
            organization.Configuration.City = "Oslo";
            organization.Configuration.Country = "NO";
            organization.Configuration.SecurePath = @"C:\Secure";
            string json = null;

            // The JSON comes back through the ref string, which starts null.
            JsonSerializable<Organization>.Serialize(organization, ref json);
            // The read uses its own settings rather than JsonSerializable, so the written text
            // must be readable by plain Json.NET.
            Organization read = JsonConvert.DeserializeObject<Organization>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });

            Assert.Equal("Org", read.Configuration.OrganizationName);
            Assert.Equal("Oslo", read.Configuration.City);
            Assert.Equal("NO", read.Configuration.Country);
            Assert.Equal(@"C:\Secure", read.Configuration.SecurePath);
        }
    }
}
