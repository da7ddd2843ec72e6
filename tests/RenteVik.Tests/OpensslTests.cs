/*
 * Drives Utils.RunCommands with the openssl binary to build certificate sets inside a fresh
 * temporary folder, then loads the PEM output with X509Certificate2 to check subjects, issuers and
 * alternative names. Relative file names in the arguments resolve against that folder, and Dispose
 * deletes the folder with everything in it. One test builds an authority and signs a device
 * certificate with it. Another builds console and mutual-authentication certificates. The last
 * checks that a failing command returns false.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using RenteVik.Utilities;
using Xunit;

namespace RenteVik.Tests
{
    /// <summary>
    /// Runs the openssl commands the certificate dialogs build, with the machine's openssl and the
    /// configuration files shipped beside the program.
    /// </summary>
    public class OpensslTests : IDisposable
    {
        private const string Openssl = "/usr/bin/openssl";
        /// <summary>
        /// This holds only the opening part of -subj; each call appends its common name and the
        /// closing quote.
        /// </summary>
        private const string Subject = "-subj \"/O=Org/OU=IT Department/emailAddress=it@example.com/L=Oslo/ST=Oslo/C=NO/CN=";
        private static readonly string Shipped = Path.Combine(AppContext.BaseDirectory, "openssl");
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "RenteVik.Tests", Guid.NewGuid().ToString("N"))).FullName;

        private void Run(string arguments) => Assert.True(Utils.RunCommands(folder, Openssl, arguments));

        private X509Certificate2 Load(string file) => X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(folder, file)));

        [Fact]
        public void TheAuthorityAndTheDeviceCertificateAreMadeWithTheShippedIni()
        {
            // The ca step needs newcerts, serial and an empty index.txt, and the authority key is
            // written into private.
            Directory.CreateDirectory(Path.Combine(folder, "newcerts"));
            Directory.CreateDirectory(Path.Combine(folder, "private"));
            File.WriteAllText(Path.Combine(folder, "serial"), "01 \r\n");
            File.WriteAllText(Path.Combine(folder, "index.txt"), string.Empty);
            string ini = Path.Combine(folder, "openssl.ini");
            // The copy swaps the single localhost name for two DNS names and an IP, which the
            // alternative-name checks below look for. If the shipped file lacks that exact line,
            // nothing changes and those checks fail.
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(Shipped, "openssl.ini")).Replace("DNS.1 = localhost", "DNS.1=*.example.com\nDNS.2=device1\nIP.1=192.0.2.10"));

            Run("genrsa -out \"private/cakey.pem\" 2048");
            Run($"req -new -x509 -extensions v3_ca -key \"private/cakey.pem\" -out \"cacert.pem\" -days 3650 -sha256 -config \"{ini}\" {Subject}Authority\"");
            Run("x509 -in \"cacert.pem\" -out \"DASHCA.crt\"");
            // No -keyout is given, so the key.pem that is converted to DER at the end has to come
            // from this request.
            Run($"req -new -nodes -out \"req.pem\" -sha256 -extensions v3_req -config \"{ini}\" {Subject}device1\"");
            // -batch signs without prompting and draws on serial and index.txt.
            Run($"ca -batch -out \"cert.pem\" -extensions v3_req -config \"{ini}\" -infiles \"req.pem\"");
            Run("rsa -in \"key.pem\" -inform PEM -out \"DASHKey.der\" -outform DER");

            X509Certificate2 authority = Load("DASHCA.crt");
            X509Certificate2 device = Load("cert.pem");
            Assert.Contains("O=Org", authority.Subject);
            Assert.Equal(authority.Subject, device.Issuer);
            Assert.Contains("CN=device1", device.Subject);
            string names = device.Extensions.OfType<X509SubjectAlternativeNameExtension>().Single().Format(false);
            Assert.Contains("*.example.com", names);
            Assert.Contains("192.0.2.10", names);
            Assert.True(File.Exists(Path.Combine(folder, "DASHKey.der")));
        }

        [Fact]
        public void TheConsoleAndMutualAuthenticationCertificatesAreMadeWithTheShippedCnf()
        {
            string cnf = Path.Combine(Shipped, "openssl.cnf");

            Run($"req -x509 -newkey rsa:2048 -out \"admpcert.crt\" -keyout \"admpkey.key\" -nodes -days 365 -config \"{cnf}\" {Subject}console\"");
            Run($"req -new -newkey rsa:2048 -days 365 -nodes -x509 {Subject}mutual\" -keyout \"ca_key.pem\" -out \"ca_cert.pem\" -config \"{cnf}\"");
            Run("genrsa -out \"my-service.key\" 2048");
            Run($"req -new -key \"my-service.key\" -out \"my-service.csr\" {Subject}mutual\" -config \"{cnf}\"");
            // -CAcreateserial makes the serial file that the signing needs, since this test never
            // writes one.
            Run($"x509 -req -days 365 -in \"my-service.csr\" -CA \"ca_cert.pem\" -CAkey \"ca_key.pem\" -CAcreateserial -extensions v3_req -extfile \"{cnf}\" -out \"my-service_crt.pem\"");

            Assert.Contains("CN=console", Load("admpcert.crt").Subject);
            Assert.True(File.Exists(Path.Combine(folder, "admpkey.key")));
            Assert.Equal(Load("ca_cert.pem").Subject, Load("my-service_crt.pem").Issuer);
        }

        [Fact]
        public void AFailingCommandIsReported()
        {
            Assert.False(Utils.RunCommands(folder, Openssl, "x509 -in \"missing.pem\""));
        }

        public void Dispose() => Directory.Delete(folder, true);
    }
}
