/*
 * Packs five certificate and key files from a folder into one password-encrypted file, and unpacks
 * them again. SaveEncryptedPackage joins the files as length-prefixed text and encrypts it with
 * AES-GCM under a PBKDF2-SHA512 key. It writes a positional package: a section count, then Base64
 * sections for UUID, version, salt, iteration count and ciphertext. ReadEncryptedPackage reads the
 * sections back in the same order, decrypts, and can write the five files out through
 * SaveCryptosToFile. The password can also be kept in the Windows credential store under a target
 * built from a label, the package name and its UUID, which GetPasswordFromWindowsCredStore
 * rebuilds from the package.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace RenteVik.Utilities
{
    class EncryptData
    {
        public byte[]? Salt;
        public int Itterations;
        public String? password;
    }

    class KDF
    {
        /// <summary>
        /// Prefix of the version section written into each package.
        /// </summary>
        static public string KDF_Version = "1";
        /// <summary>
        /// First part of every credential-store target, as in "APC-&lt;name&gt;-&lt;uuid&gt;".
        /// </summary>
        static public string APC_LABEL = "APC";

        /// <summary>
        /// Outcomes reported by GetPasswordFromWindowsCredStore.
        /// </summary>
        public enum WINDOWS_CREDENTIALS_RETURN_VALUES
        {
            SUCCESS,
            UUID_NOT_FOUND_IN_PACKAGE,
            PASSWORD_NOT_AVAILABLE_IN_STORE,
            USERNAME_MISMATCH
        }

        #region "Public Functions"

        /// <summary>
        /// Save Encrypted package so that it can be shared over the internet.
        /// These packages contain encrypted certificates so that they can bw moved around safely. 
        /// </summary>
        static public bool SaveEncryptedPackage(string cryptoPath, string password, string uuid = "")
        {
            Boolean ret = true;

            // Each section is a 4-byte length followed by Base64 enocded bytes.
            //Package format
            //         SECTION                      FORMAT               Example
            //Section count                      Little Endian           4 bytes
            //UUID                               Little Endian           4 byte + Base64 bytes
            //KDF Version                        Little Endian           4 byte + Base64 bytes  
            //KDF Salt                           16 byte salt            4 byte + Base64 bytes 
            //Itterations                        Little Endian           4 byte + Base64 bytes
            //Crypto data                        Var Size                4 byte + Base64 bytes
            List<Byte> package = new List<Byte>();
            // Counts the sections appended and becomes the leading 4-byte section count; every
            // section is written in this flow, so it always ends at 5.
            int step_count = 0;

            Byte[] b = System.Text.Encoding.UTF8.GetBytes(uuid);
            if (!AddBase64Bytes(ref package, ref step_count, in b))
            {
                // The readers are positional: an empty UUID still takes its place, as a
                // zero-length section.
                package.AddRange(BitConverter.GetBytes(0));
                step_count += 1;
            }

            string CurVer = KDF_Version + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            b = System.Text.Encoding.UTF8.GetBytes(CurVer);
            AddBase64Bytes(ref package, ref step_count, in b);

            // Save Salt and Itterations.
            byte[] salt = GenerateRandomSalt(16);
            // The salt is stored in clear so the reader can derive the same key; 16 bytes become
            // 24 Base64 characters, a 28-byte section with its length prefix.
            AddBase64Bytes(ref package, ref step_count, in salt);

            int iterations = 210000;
            b = BitConverter.GetBytes(iterations);
            // Stored as the 4 bytes BitConverter produces (8 Base64 characters), which the reader
            // turns back with BitConverter.ToInt32; the reader uses the stored count, so packages
            // written with different counts still decrypt.
            AddBase64Bytes(ref package, ref step_count, in b);


            // Save Encrypted Cryptos.
            byte[] crypto = Encrypt(GetCryptoKeysInBytes(in cryptoPath), password, salt, iterations);
            // Encrypt returns nonce, tag and ciphertext, at least 28 bytes even for empty text, so
            // this last section is always written.
            AddBase64Bytes(ref package, ref step_count, in crypto);

            // Save the step count and insert it into the package.
            Byte[] size = BitConverter.GetBytes(step_count);
            package.InsertRange(0, size);

            //Delete crypto folder if it already exists.
            DirectoryInfo DownloadDir = new DirectoryInfo(cryptoPath);

            // The certificate files were read from cryptoPath as a folder above; that folder is
            // removed so the package can be written as a file at the same path, which is why this
            // comes after encryption.
            try
            {
                if (DownloadDir.Exists)
                {
                    Directory.Delete(DownloadDir.FullName, true);
                }
            }
            catch (Exception)
            {
            }

            // Overwrites any file already at cryptoPath.
            File.WriteAllBytes(cryptoPath, package.ToArray());

            if (!string.IsNullOrEmpty(uuid))
            {
                // Stored under the last path segment of cryptoPath, so
                // GetPasswordFromWindowsCredStore finds it only when called with that same name
                // and the package holds the same UUID.
                SavePasswordToWindowsCredStore(DownloadDir.Name, uuid, password);
            }

            return ret;
        }

        #endregion

        #region "ReadEncryptedFile"
        /// <summary>
        /// Reads the package named sCryptoName from the ConfigFolderName folder under
        /// Global.pathToFile and returns true only when it decrypts with sPassword; with
        /// bSaveCrypto the five files are also written out, otherwise the call just tests the
        /// password.
        /// </summary>
        static public bool ReadEncryptedPackage(string sCryptoName, string sPassword, bool bSaveCrypto = false)
        {
            bool bRet = true;
            // An empty or null password fails before the file is opened.
            if (string.IsNullOrEmpty(sPassword))
            {
                return false;
            }

            var path = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), sCryptoName);
            if (!File.Exists(path))
            {
                return false;
            }

            // Cursor into the package, advanced by ReadBytesFromPackage through its ref parameter.
            int ReadLocation = 0;

            EncryptData Data = new EncryptData();

            //Read Package
            byte[] package = File.ReadAllBytes(path);
            //Section count
            byte[] size = new byte[4];
            Array.Copy(package, ReadLocation, size, 0, 4);
            int packLen = BitConverter.ToInt32(size);
            // Sections are read by position, in exactly the order SaveEncryptedPackage wrote them;
            // an empty UUID section still moves the cursor past its 4-byte length.
            ReadLocation += 4;
            //UUID
            byte[] sUUID = ReadBytesFromPackage(in package, ref ReadLocation);
            //Version
            byte[] sVersion = ReadBytesFromPackage(in package, ref ReadLocation);
            //Retrieve salt
            byte[] salt = ReadBytesFromPackage(in package, ref ReadLocation);
            //Read Key iterations
            byte[] itterations = ReadBytesFromPackage(in package, ref ReadLocation);
            int iterations = BitConverter.ToInt32(itterations);  // Must match encryption number.
            //Lastly retrieve encrypted Data
            byte[] cipherData = ReadBytesFromPackage(in package, ref ReadLocation);
            string sDeCrypto = string.Empty;
            // A wrong password, altered data or too-short data all land here, since Decrypt turns
            // an AES-GCM tag failure into false.
            if (Decrypt(cipherData, sPassword, salt, iterations, out sDeCrypto) == false)
            {
                // On failure any folder already extracted under FolderName for this name is
                // removed.
                var configLocation = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), sCryptoName);
                if (Directory.Exists(configLocation))
                {
                    Directory.Delete(configLocation, true);
                }
                return false;
            }
            // Files are written only after a successful decryption.
            if (bSaveCrypto)
            {
                SaveCryptosToFile(sDeCrypto, sCryptoName);
            }

            return bRet;
        }

        /// <summary>
        /// Reads one section at the cursor: a 4-byte length, then that many Base64 bytes, decoded.
        /// A salt section of length 24 moves the cursor by 28 and returns 16 bytes; a length of
        /// zero or less returns null after moving only 4.
        /// </summary>
        static private byte[]? ReadBytesFromPackage(in byte[] package, ref int ReadLocation)
        {
            //Length
            byte[]? size = new byte[4];
            Array.Copy(package, ReadLocation, size, 0, 4);
            ReadLocation = ReadLocation + 4;
            int length = BitConverter.ToInt32(size);
            if (length <= 0) { return null; }
            //Data
            byte[]? encryptedData = new byte[length];
            Array.Copy(package, ReadLocation, encryptedData, 0, length);
            ReadLocation = ReadLocation + length;
            return GetBytesFromBase64(in encryptedData);
        }


        /// <summary>
        /// Format: [CC: 5 Length + Value; KEY_1; 5 + PEM; CERT PEM] + [5 Length + PEM ...]
        /// Total: 5 length * 5
        /// </summary>
        static private string GetCryptoKeysInBytes(in string cryptoPath)
        {
            string sRet = string.Empty;
            // The five files go in this fixed order, and SaveCryptosToFile writes them back in the
            // same order, so both lists must change together.
            AddContentsFromFile(cryptoPath, Global.AEPPCertificates.AEPPENCRYPTPRIVATEKEYNAME, ref sRet);
            AddContentsFromFile(cryptoPath, Global.AEPPCertificates.AEPPERC, ref sRet);
            AddContentsFromFile(cryptoPath, Global.AEPPCertificates.AEPPSIGNATURECRTNAME, ref sRet);
            AddContentsFromFile(cryptoPath, Global.AEPPCertificates.AEPPSIGNATUREKEYNAME, ref sRet);
            AddContentsFromFile(cryptoPath, Global.AEPPCertificates.AEPPENCRYPTPUBLICKEYNAME, ref sRet);
            return sRet;
        }

        /// <summary>
        /// Appends one entry: the content length as five zero-padded digits, then the content, so a
        /// 1704-character file adds "01704" and its text. Lengths count characters, as
        /// SaveKeyToFile reads them, and must stay below 100000 to fit the five digits.
        /// </summary>
        static private bool AddContentsFromFile(string basePath, string sFilename, ref string package)
        {
            string fullFilePath = Path.Combine(basePath, sFilename);
            if (!File.Exists(fullFilePath))
            {
                // A missing file still takes its place, as a zero-length entry, because the
                // reader takes the five entries by position.
                package += "00000";
                return false;
            }

            string sContent = File.ReadAllText(fullFilePath);

#pragma warning disable CA1305
            //Prefix Key length
            package += sContent.Length.ToString().PadLeft(5, '0');
            //Then pre-fix Key
            package += sContent;
#pragma warning restore CA1305
            return true;
        }

        /// <summary>
        /// Replaces the FolderName/ConfigFolderName/sCryptoName folder with a fresh one, then
        /// splits the decrypted text into the five files in the order GetCryptoKeysInBytes packed
        /// them.
        /// </summary>
        static private bool SaveCryptosToFile(string crypto, string sCryptoName)
        {
            var saveLocation = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), ConfigurationManager.AppSettings.Get("ConfigFolderName"), sCryptoName);
            if (Directory.Exists(saveLocation))
            {
                // Deleting first means files left from an earlier extraction don't survive a
                // package that lacks them.
                Directory.Delete(saveLocation, true);
            }
            Directory.CreateDirectory(saveLocation);

            // Shared cursor, passed by ref so each call starts where the previous one ended.
            int nStartIndex = 0;
            //Write Decrypt Key to file
            string DecryptKeyVar = Path.Combine(saveLocation, Global.AEPPCertificates.AEPPENCRYPTPRIVATEKEYNAME);
            SaveKeyToFile(ref crypto, ref nStartIndex, DecryptKeyVar);
            //Write Root Cert to file
            string RootCertVar = Path.Combine(saveLocation, Global.AEPPCertificates.AEPPERC);
            SaveKeyToFile(ref crypto, ref nStartIndex, RootCertVar);
            //Write Sign Cert to file
            string SignCertVar = Path.Combine(saveLocation, Global.AEPPCertificates.AEPPSIGNATURECRTNAME);
            SaveKeyToFile(ref crypto, ref nStartIndex, SignCertVar);
            //Write Sign Key to file
            string SignKeyVar = Path.Combine(saveLocation, Global.AEPPCertificates.AEPPSIGNATUREKEYNAME);
            SaveKeyToFile(ref crypto, ref nStartIndex, SignKeyVar);
            //Write Crypt Key to file
            string CryptKeyVar = Path.Combine(saveLocation, Global.AEPPCertificates.AEPPENCRYPTPUBLICKEYNAME);
            SaveKeyToFile(ref crypto, ref nStartIndex, CryptKeyVar);
            return true;
        }

        /// <summary>
        /// Takes five digits as the length, then that many characters, and moves the cursor past
        /// both; "00000" advances by 5 and writes no file, so a file missing at packing time stays
        /// absent.
        /// </summary>
        static private bool SaveKeyToFile(ref string Crypto, ref int startLoc, string FileName)
        {
            //Size first
            string sLen = Crypto.Substring(startLoc, 5);
            //Update start location
            startLoc += 5;
            //Convert to int
            int nLen = Convert.ToInt32(sLen);
            //Get Key
            string sKeyVar = Crypto.Substring(startLoc, nLen);
            //Update start location
            startLoc += nLen;
            if (nLen > 0)
            {
                File.WriteAllText(FileName, sKeyVar);
            }
            return true;
        }
        #endregion

        #region "PACKAGE Encryptions, Decryptions and Functions"

        /// <summary>
        /// Appends the Base64 form of inbytes behind its 4-byte length and counts the section;
        /// empty input adds nothing and returns false. Base64 gives 4 characters per 3 input bytes
        /// rounded up, so 4 bytes become 8.
        /// </summary>
        static private bool AddBase64Bytes(ref List<byte> package, ref int step_count, in byte[] inbytes)
        {
            if (inbytes.Length == 0)
            {
                return false;
            }

            if (package == null)
            {
                return false;
            }
            Byte[] b64_encoded_bytes = GetBase64bytes(in inbytes);
            package.AddRange(BitConverter.GetBytes(b64_encoded_bytes.Length));
            package.AddRange(b64_encoded_bytes);
            step_count += 1;
            return true;
        }

        /// <summary>
        /// Base64 encode the data.
        /// </summary>
        static private byte[] GetBase64bytes(in byte[] input)
        {
            // Base64 text is ASCII, so its UTF-8 bytes match its characters one to one.
            string Base64output = Convert.ToBase64String(input);
            return System.Text.Encoding.UTF8.GetBytes(Base64output);
        }

        static private byte[] GetBytesFromBase64(in byte[]? input)
        {
            // Inverse of GetBase64bytes; input that is not valid Base64 makes FromBase64String
            // throw.
            string base64Input = System.Text.Encoding.UTF8.GetString(input);

            return Convert.FromBase64String(base64Input) ;
        }

        #endregion

        #region "PBKDF2 Encryption and Decryption"

        /// <summary>
        /// Encrypt with given salt, password and itterations.
        /// </summary>
        static public byte[] Encrypt(string plainText, string password, byte[] salt, int iterations)
        {
            // The key is derived again on each call; a 32-byte key makes AesGcm use AES-256.
            byte[] key = DeriveKey(password, salt, iterations, 32); // 32 bytes = 256-bit key

            // Generate random nonce
            byte[] nonce = new byte[12]; // 12-byte nonce
            // A fresh random nonce per call keeps two encryptions under the same key from sharing
            // one.
            RandomNumberGenerator.Fill(nonce);

            // Convert plaintext to bytes
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            // GCM output has the plaintext's length; the 16-byte tag is produced separately.
            byte[] cipherText = new byte[plainBytes.Length];
            byte[] tag = new byte[16]; // 16-byte tag

            using (AesGcm aesGcm = new AesGcm(key))
            {
                aesGcm.Encrypt(nonce, plainBytes, cipherText, tag);
            }

            // Save Nonce, Tag and Ciphertext
            byte[] result = new byte[nonce.Length + tag.Length + cipherText.Length];
            // Layout is nonce (12) | tag (16) | ciphertext, which Decrypt splits at the same
            // offsets; 100 plaintext bytes give 128 bytes.
            Buffer.BlockCopy(nonce, 0, result, 0, nonce.Length);
            Buffer.BlockCopy(tag, 0, result, nonce.Length, tag.Length);
            Buffer.BlockCopy(cipherText, 0, result, nonce.Length + tag.Length, cipherText.Length);

            return result;
        }

        /// <summary>
        /// Decrypt with given salt, password and itterations.
        /// If something fails, sets return string as empty and returns false.
        /// </summary>
        static public bool Decrypt(byte[] cipherText, string password, byte[] salt, int itterations, out string plainText)
        {
            try
            {
                // Same derivation as Encrypt, so password, salt and iteration count must all match
                // the ones used to encrypt.
                byte[] key = DeriveKey(password, salt, itterations, 32);

                int nonceSize = 12;
                int tagSize = 16;

                // Data shorter than 28 bytes can't hold the nonce and tag.
                if (cipherText == null || cipherText.Length < nonceSize + tagSize)
                {
                    plainText = "";
                    return false;
                }

                byte[] nonce = new byte[nonceSize];
                byte[] tag = new byte[tagSize];
                // Whatever follows the first 28 bytes is ciphertext; exactly 28 bytes gives an
                // empty plaintext.
                byte[] cipher = new byte[cipherText.Length - nonceSize - tagSize];

                Buffer.BlockCopy(cipherText, 0, nonce, 0, nonceSize);
                Buffer.BlockCopy(cipherText, nonceSize, tag, 0, tagSize);
                Buffer.BlockCopy(cipherText, nonceSize + tagSize, cipher, 0, cipher.Length);

                byte[] plainBytes = new byte[cipher.Length];

                using (AesGcm aesGcm = new AesGcm(key))
                {
                    // Throws when the tag doesn't verify, as with a wrong password; the catch
                    // below turns that into false with an empty output.
                    aesGcm.Decrypt(nonce, cipher, tag, plainBytes);
                }

                plainText = Encoding.UTF8.GetString(plainBytes);
                return true;
            }
            catch (Exception)
            {
                plainText = "";
                return false;
            }
        }

        static private byte[] GenerateRandomSalt(int length)
        {
            byte[] salt = new byte[length];
            // Filled from the cryptographic random number generator.
            RandomNumberGenerator.Fill(salt);
            return salt;
        }

        /// <summary>
        /// PBKDF2 with HMAC-SHA512 over password and salt; the same inputs always give the same
        /// key.
        /// </summary>
        static private byte[] DeriveKey(string password, byte[] salt, int iterations, int keySize)
        {
            using (var deriveBytes = new Rfc2898DeriveBytes(password, salt, iterations, HashAlgorithmName.SHA512))
            {
                return deriveBytes.GetBytes(keySize);
            }
        }

        #endregion

        #region "Windows Credential Store"

        /// <summary>
        /// Stores the password under target "APC-&lt;name&gt;-&lt;uuid&gt;" with the current
        /// Windows user name and LocalMachine persistence; the return value is always true.
        /// </summary>
        static private bool SavePasswordToWindowsCredStore(string sCryptoName, string sUUID, string sPassword)
        {
            //Target is unique for each APC package.
            string Target = APC_LABEL + "-" + sCryptoName + "-" + sUUID;
            CredentialStore.Save(Target, Environment.UserName, sPassword, CredentialStore.CredPersist.LocalMachine);
            return true;
        }

        /// <summary>
        /// Rebuilds the target from the UUID stored in the package file named sCryptoName and
        /// returns the password kept under it. A package without a UUID, a missing entry or an
        /// empty stored password each give an empty sPassword and a value other than SUCCESS.
        /// </summary>
        static public WINDOWS_CREDENTIALS_RETURN_VALUES GetPasswordFromWindowsCredStore(string sCryptoName, string sUserName, out string sPassword)
        {
            string sUUID = GetUUIDFromCryptoPackage(sCryptoName);
            if (string.IsNullOrEmpty(sUUID))
            {
                sPassword = "";
                return WINDOWS_CREDENTIALS_RETURN_VALUES.UUID_NOT_FOUND_IN_PACKAGE;
            }

            // Must match, character for character, the target SavePasswordToWindowsCredStore
            // built.
            var result = CredentialStore.Read(APC_LABEL + "-" + sCryptoName + "-" + sUUID);
            if (result != null && result.HasValue)
            {
                (string userName, string password) = result.Value;
                if (!string.IsNullOrEmpty(password))
                {
                    sPassword = password;
                    return WINDOWS_CREDENTIALS_RETURN_VALUES.SUCCESS;
                }
            }

            sPassword = "";
            return WINDOWS_CREDENTIALS_RETURN_VALUES.PASSWORD_NOT_AVAILABLE_IN_STORE;
        }

        /// <summary>
        /// Reads only the first section of the package in the ConfigFolderName folder and returns
        /// it as UTF-8 text. It returns empty when the file is missing or empty, or when its UUID
        /// section has zero length.
        /// </summary>
        static private string GetUUIDFromCryptoPackage(string sCryptoName)
        {
            string filePath = Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("ConfigFolderName"), sCryptoName);
            if (!File.Exists(filePath))
            {
                return "";
            }
            // Starts past the 4-byte section count, where the UUID section begins.
            int readLocation = 4;
            byte[] package = File.ReadAllBytes(filePath);
            if (package.Length == 0)
            {
                return "";
            }
            byte[] UUID = ReadBytesFromPackage(in package, ref readLocation);
            if (UUID == null || UUID.Length == 0)
            {
                return "";
            }
            return System.Text.Encoding.UTF8.GetString(UUID);
        }

        public static void DeleteCryptoCertificates()
        {
            // Removes, recursively, the folder that SaveCryptosToFile extracts every package into.
            Directory.Delete(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("FolderName"), ConfigurationManager.AppSettings.Get("ConfigFolderName")), true);
        }

        #endregion
    }
}
