/*
 * The Windows credential store, where KDF keeps a crypto's password under a target name built from
 * the crypto and its UUID. A thin layer over Meziantou.Framework.Win32.CredentialManager.
 */
using Meziantou.Framework.Win32;

namespace RenteVik.Utilities
{
    internal static class CredentialStore
    {
        public enum CredPersist : uint
        {
            Session = CredentialPersistence.Session,
            LocalMachine = CredentialPersistence.LocalMachine,
            Enterprise = CredentialPersistence.Enterprise
        }

        public static void Save(string target, string userName, string secret, CredPersist persist)
        {
            CredentialManager.WriteCredential(target, userName, secret, (CredentialPersistence)persist);
        }

        /// <summary>
        /// Returns the user name and password stored under target, or null when there is none.
        /// </summary>
        public static (string userName, string password)? Read(string target)
        {
            Credential credential = CredentialManager.ReadCredential(target);
            if (credential == null)
            {
                return null;
            }
            return (credential.UserName, credential.Password);
        }
    }
}
