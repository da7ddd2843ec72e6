/*
 * Checks that KDF encrypts a folder of the five AEPP files with a password and that reading the
 * package back with that password restores each file's content under a Data folder. The folders
 * come from the TestFolders base class through SecureFile. SaveCrypto builds a crypto from small
 * known files, and each test then reads it back and compares the contents.
 */
using System.IO;
using RenteVik.Utilities;
using Xunit;

namespace RenteVik.Tests
{
    public class CryptoStoreTests : TestFolders
    {
        private static readonly string[] AeppFiles =
        {
            Global.AEPPCertificates.AEPPSIGNATURECRTNAME, Global.AEPPCertificates.AEPPSIGNATUREKEYNAME,
            Global.AEPPCertificates.AEPPENCRYPTPUBLICKEYNAME, Global.AEPPCertificates.AEPPENCRYPTPRIVATEKEYNAME,
            Global.AEPPCertificates.AEPPERC
        };

        /// <summary>
        /// Saves a crypto made of five small files, as the add-crypto dialog does without the
        /// credential store.
        /// </summary>
        internal static void SaveCrypto(string name, string password)
        {
            // The folder that SaveEncryptedPackage encrypts. After saving, the package is found as
            // a file at this same path, as the first test checks.
            string folder = SecureFile("CryptoStore", name);
            Directory.CreateDirectory(folder);
            foreach (string file in AeppFiles)
            {
                File.WriteAllText(Path.Combine(folder, file), "content of " + file);
            }
            Assert.True(KDF.SaveEncryptedPackage(folder, password));
        }

        [Fact]
        public void ASavedCryptoReadsBackWithItsPasswordOnly()
        {
            SaveCrypto("Crypto1", "Secret#123");
            Assert.True(File.Exists(SecureFile("CryptoStore", "Crypto1")));

            // The wrong password must fail first. Then the right one must succeed, and each file
            // comes back under Data, CryptoStore and the crypto's name.
            Assert.False(KDF.ReadEncryptedPackage("Crypto1", "wrong", true));
            Assert.True(KDF.ReadEncryptedPackage("Crypto1", "Secret#123", true));
            foreach (string file in AeppFiles)
            {
                Assert.Equal("content of " + file, File.ReadAllText(SecureFile("Data", "CryptoStore", "Crypto1", file)));
            }

            // Removes the whole Data/CryptoStore folder of read-back files, not only this crypto's
            // folder.
            KDF.DeleteCryptoCertificates();
            Assert.False(Directory.Exists(SecureFile("Data", "CryptoStore")));
        }

        [Fact]
        public void ACryptoWithAMissingFileReadsBackTheOthersInTheirPlaces()
        {
            string folder = SecureFile("CryptoStore", "Crypto2");
            Directory.CreateDirectory(folder);
            // AeppFiles[1..] skips the signature certificate, so the package is made from the
            // other four files only.
            foreach (string file in AeppFiles[1..])
            {
                File.WriteAllText(Path.Combine(folder, file), "content of " + file);
            }
            Assert.True(KDF.SaveEncryptedPackage(folder, "Secret#123"));

            Assert.True(KDF.ReadEncryptedPackage("Crypto2", "Secret#123", true));
            // The missing file is not created on reading, and the four others come back under
            // their own names.
            Assert.False(File.Exists(SecureFile("Data", "CryptoStore", "Crypto2", AeppFiles[0])));
            foreach (string file in AeppFiles[1..])
            {
                Assert.Equal("content of " + file, File.ReadAllText(SecureFile("Data", "CryptoStore", "Crypto2", file)));
            }
        }
    }
}
