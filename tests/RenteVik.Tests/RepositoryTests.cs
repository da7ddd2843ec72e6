/*
 * Checks UtilityRepository's file lookup, its fingerprint validation and its profile list, each
 * against the temporary folders and the shared Global state.
 */
using System.IO;
using System.Linq;
using RenteVik.Repository;
using Xunit;

namespace RenteVik.Tests
{
    public class RepositoryTests : TestFolders
    {
        private readonly UtilityRepository repository = new UtilityRepository();

        [Fact]
        public void GetProfilesJSONReadsTheRootFileFromTheFixedPathAndOthersFromTheSecurePath()
        {
            // The root file sits under the fixed path and the alert file under the secure path, so
            // a success for each shows which folder the lookup uses for each name.
            File.WriteAllText(Path.Combine(Global.fixedFilepath, "Data", Global.rootobjectFilename), "root");
            File.WriteAllText(SecureFile("Data", Global.alertFilename), "alerts");
            // Only a name with an extra x exists, so the real profile file is absent and the
            // lookup fails without touching json, which keeps the alert text.
            File.WriteAllText(SecureFile("Data", Global.availableprofileFilename + "x"), "elsewhere");
            string json = "before";

            Assert.True(repository.GetProfilesJSON(Global.rootobjectFilename, ref json));
            Assert.Equal("root", json);
            Assert.True(repository.GetProfilesJSON(Global.alertFilename, ref json));
            Assert.Equal("alerts", json);
            Assert.False(repository.GetProfilesJSON(Global.availableprofileFilename, ref json));
            Assert.Equal("alerts", json);
        }

        [Theory]
        [InlineData("", false, "warningDHCPFingerPrint_Empty")]
        [InlineData("A", false, "warningDHCPFingerPrint_Min")]
        [InlineData("AIM T", false, "warningDHCPFingerPrint")]
        [InlineData("AIM-T", true, "")]
        public void ValidateDHCP_FPNamesTheFirstRuleBroken(string fingerprint, bool valid, string warning)
        {
            Assert.Equal(valid, repository.ValidateDHCP_FP(fingerprint, out string warningstring));
            Assert.Equal(warning, warningstring);
        }

        [Fact]
        public void LoadrightprofileListListsTheProfilesWithTheFourMandatoryOnes()
        {
            // The list lives on Global and outlasts a single test, so it is emptied before
            // loading.
            Global.AvailableprofilesList.Clear();
            repository.LoadrightprofileList();

            Assert.Equal(Enumerable.Range(1, 29), Global.AvailableprofilesList.Select(p => p.index));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Global.AvailableprofilesList.Where(p => p.ismandatory == "True").Select(p => p.index));
            Assert.All(Global.AvailableprofilesList, p => Assert.True(p.isSelected));
        }
    }
}
