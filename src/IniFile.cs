/*
 * Wraps the Win32 private profile API so that callers can read and write INI entries in one file.
 * The file path is fixed when the object is built, and every read or write passes that path
 * straight to kernel32. Nothing is cached, so each call reads or writes the file on disk.
 */
namespace RenteVik
{
    using System.IO;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// Class meant for ini file operations
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Ini File Path
        /// </summary>
        public string path;

        /// <summary>
        /// Initializes a new instance of the <see cref="IniFile"/> class..
        /// </summary>
        /// <param name="INIPath">INIPath.</param>
        public IniFile(string INIPath)
        {
            // Pass a full path, because the profile API treats a bare file name as relative to the
            // Windows folder and not to the current directory.
            this.path = INIPath;
        }

        /// <summary>
        /// Function to Write Value to ini File
        /// </summary>
        /// <param name="section">Section Name</param>
        /// <param name="key">Key</param>
        /// <param name="val">Value</param>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Function to read Value from ini file.
        /// </summary>
        /// <param name="section">Section name.</param>
        /// <param name="key">Key.</param>
        /// <param name="def">Default Value.</param>
        /// <param name="retVal">Ref of StringBuilder.</param>
        /// <param name="size">Size.</param>
        /// <param name="filePath">File Name.</param>
        /// <returns>Ini file path.</returns>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Function to write Iniitems.
        /// </summary>
        /// <param name="Section">Section.</param>
        /// <param name="Key">Key.</param>
        /// <param name="Value">Value.</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // The API creates the file and the section when they are missing, and a null Value
            // deletes the key.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Function to read iniValue.
        /// </summary>
        /// <param name="Section">Section.</param>
        /// <param name="Key">Key.</param>
        /// <returns>Ini value.</returns>
        public string IniReadValue(string Section, string Key)
        {
            // The buffer holds 255 characters, so a longer stored value is cut short and never
            // read in full.
            StringBuilder tempStringBuilder = new StringBuilder(255);

            // An empty default means a missing section or key comes back as an empty string, the
            // same as a key whose value is empty.
            GetPrivateProfileString(Section, Key, string.Empty, tempStringBuilder, 255, this.path);

            // Only the characters the API copied before its terminator are returned.
            return tempStringBuilder.ToString();
        }
    }
}
