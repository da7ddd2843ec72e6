/*
 * Builds one package end to end with UtilityRepository.GeneratePackage over temporary folders. The
 * constructor stores a crypto store, certificate files, a root provisioning file and a digest
 * user, and then each test calls GeneratePackage with a password. The first test inspects the XML,
 * the copied certificates, the readme and the saved root file, and checks that a second run under
 * the same name is refused. The second test checks that a wrong password leaves no package folder.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using RenteVik.Repository;
using Xunit;

namespace RenteVik.Tests
{
    public class PackageTests : TestFolders
    {
        private readonly UtilityRepository repository = new UtilityRepository();
        private readonly string packageFolder;

        /// <summary>
        /// The TestFolders constructor runs first, so Global's paths already point at the temporary
        /// root when these files are written.
        /// </summary>
        public PackageTests()
        {
            CryptoStoreTests.SaveCrypto("Crypto1", "Secret#123");
            string certificates = Directory.CreateDirectory(SecureFile("Data", "SystemCertificates")).FullName;
            var data = new ProvisioningData { PackageName = "Pkg1", BaseProfile = "Crypto1", Companyname = "Org" };
            data.ports.httpsPortNumber = 664;
            data.ports.DeviceKey = Path.Combine(certificates, "key.pem");
            data.ports.DeviceCertificate = Path.Combine(certificates, "cert.pem");
            data.ports.ConsoleERC = Path.Combine(certificates, "DASHCA.crt");
            // Each file holds its own name, so a copy found in the package shows which source file
            // it came from.
            foreach (string file in new[] { data.ports.DeviceKey, data.ports.DeviceCertificate, data.ports.ConsoleERC })
            {
                File.WriteAllText(file, Path.GetFileName(file));
            }
            // The package settings reach GeneratePackage only through this file, while the user
            // below is added to the session data.
            File.WriteAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath), JsonConvert.SerializeObject(data));
            Global.provisioningData.dashAuthentications.Add(UsersTests.DigestUser("admin", roleTypes.Administrator));
            packageFolder = SecureFile("Packages", "Pkg1");
        }

        [Fact]
        public void GeneratePackageWritesThePackageFolder()
        {
            Assert.Equal("Info_Packagesuccessful", repository.GeneratePackage("Secret#123"));

            XElement target = XDocument.Load(Path.Combine(packageFolder, "DASHProvisioning.xml")).Root.Element("MANAGEMENTTARGET");
            Assert.Equal("admin", (string)target.Element("USERS").Element("USER").Element("USERID"));
            Assert.Equal("664", (string)target.Element("GLOBAL").Element("HTTPS").Element("TCPIPPORT"));
            Assert.Equal("false", (string)target.Element("GLOBAL").Element("HTTP").Element("LIMITTODISCOVERY"));
            Assert.Equal("DASHCA.cer", (string)target.Element("GLOBAL").Element("HTTPS").Element("HTTPSTARGETTOCONSOLE").Element("CERTIFICATEPATH"));
            // The console certificate is copied under the .cer name that the XML's certificate
            // path gives.
            Assert.Equal("DASHCA.crt", File.ReadAllText(Path.Combine(packageFolder, "DASHCA.cer")));
            Assert.Equal("DASHCA.crt", File.ReadAllText(Path.Combine(packageFolder, "AIM-T", "ConsoleCertificates", "ConsoleRootCertificate.CRT")));
            Assert.Equal(new[] { "cert.pem", "key.pem" }, Directory.GetFiles(Path.Combine(packageFolder, "AIM-T", "NodeCertificates")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("content of AEPPRootCertificate.crt", File.ReadAllText(Path.Combine(packageFolder, "AEPPRootCertificate.crt")));
            Assert.Contains("DASHProvisioning.xml", File.ReadAllText(Path.Combine(packageFolder, "Readme.txt")));
            // No CryptoStore folder remains under secure Data once the package is built.
            Assert.False(Directory.Exists(SecureFile("Data", "CryptoStore")));

            ProvisioningData saved = JsonConvert.DeserializeObject<ProvisioningData>(File.ReadAllText(Path.Combine(Global.fixedFilepath, Global.rootobjectFilepath)));
            Assert.True(saved.Status);
            Assert.Equal(SecureFile("Packages"), saved.PackagePath);
            Assert.Equal(SecureFile("Packages"), Global.packagePath);

            // A second call under the same package name is refused once the first has succeeded.
            Assert.Equal("PackageName_Duplicate", repository.GeneratePackage("Secret#123"));
        }

        [Fact]
        public void GeneratePackageRefusesAWrongCryptoPassword()
        {
            Assert.Equal("CryptoStore_Wrong_Password", repository.GeneratePackage("wrong"));
            Assert.False(Directory.Exists(packageFolder));
        }
    }
}
