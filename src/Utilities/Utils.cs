/*
 * Shared helpers: paths built from Global.pathToFile and app settings, and a runner that starts an
 * external program hidden and logs its output. There is also a trimmed-length validator, a label
 * helper that shows a localized message, and a file picker that can require PEM files under a size
 * limit. Counters of provisioning users per authentication type read
 * Global.provisioningData.dashAuthentications, so they reflect whatever list is loaded there when
 * called.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenteVik.Utilities
{
    class Utils
    {
        const string OPENSSL_FOLDER_NAME = "openssl";
    	const string OPENSSL_EXE_NAME = "openssl.exe";
    	const string OPENSSL_INI_FILE_NAME = "openssl.ini";
        const string OPENSSL_CNF_FILE_NAME = "openssl.cnf";

        /// <summary>
        /// Same location as GetBaseConfigurationDirectory, returned as a string.
        /// </summary>
        public static string GetBaseConfigurationFullPath()
        {
            return Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("BaseconfigurationfolderName"));
        }

        public static DirectoryInfo GetBaseConfigurationDirectory()
        {
            return new DirectoryInfo(Path.Combine(Global.pathToFile, ConfigurationManager.AppSettings.Get("BaseconfigurationfolderName")));
        }

        public static string GetProfileDirectoryPath()
        {
            return Path.Combine(Global.pathToFile, Global.profilePath);
        }

        public static string GetApplicationPath()
        {
            // The folder the application runs from, not Global.pathToFile.
            return AppContext.BaseDirectory;
        }

        /// <summary>
        /// Runs exePath with arguments in workingDirectory, without a shell or window, logging each
        /// stdout line as a response and each stderr line as an error. Returns true only when the
        /// program exits with code 0; failure to start or any other exception returns false.
        /// </summary>
        public static Boolean RunCommands(String workingDirectory, String exePath, String arguments)
        {
    	    Log.Info("Processing commands, CD: " + workingDirectory);
    	    Log.Info("Exe path: " + exePath);
    	    Log.Info("Arguments: " + arguments);
    	    var succeeded = true;
            try
            {
                using (var p = new Process())
                {    
                    p.StartInfo.FileName = exePath;
                    p.StartInfo.WorkingDirectory = workingDirectory;
                    p.StartInfo.Arguments = arguments;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.Verb = "runas";

                    // The error stream is read as it comes, so a child that writes much to it does
                    // not block with the output stream still open.
                    p.ErrorDataReceived += (sender, e) => { if (e.Data != null) Log.Info("Error: " + e.Data); };
                    p.Start();
                    // Must follow Start; the handler was attached earlier so no error line is
                    // missed.
                    p.BeginErrorReadLine();

                    // Standard output is drained before WaitForExit, so the child can't stall on a
                    // full output pipe while this waits for it.
                    while(!p.StandardOutput.EndOfStream)
                    {
                        string s = p.StandardOutput.ReadLine();
                        Console.WriteLine(s);
    					Log.Info("Response: " + s);
                    }

                    // With asynchronous error reading on, this wait also lets the error handler
                    // finish its last lines.
                    p.WaitForExit();
                    succeeded = p.ExitCode == 0;
                    p.Close();
                }
            }
            catch (Exception exception)
            {
                succeeded = false;
                Log.WriteExceptionLog("Exception :" + exception.Message);
            }
            return succeeded;
        }

        public enum StringValidationReturnTypes
        {
            VALID_STRING,
            EMPTY_STRING,
            LESS_THAN_MINIMUM,
            MORE_THAN_MAXIMUM,
        };

        /// <summary>
        /// Trims first, so "  ab  " counts as 2 and whitespace alone is EMPTY_STRING even with
        /// minCharacters 0. Checks run empty, then minimum, then maximum: "abc" with a minimum of 5
        /// gives LESS_THAN_MINIMUM, while lengths equal to either bound are valid.
        /// </summary>
        public static StringValidationReturnTypes  ValidateStringForMinMax(string inputString, int minCharacters = 0, int maxCharacters = 99999)
        {
            inputString = inputString.Trim();
            if (inputString.Length == 0)
            {
                return StringValidationReturnTypes.EMPTY_STRING;    
            }

            if (inputString.Length < minCharacters)
            {
                return StringValidationReturnTypes.LESS_THAN_MINIMUM;
            }
            if (inputString.Length > maxCharacters)
            {
                return StringValidationReturnTypes.MORE_THAN_MAXIMUM;
            }

            return StringValidationReturnTypes.VALID_STRING;
        }

        #region "High Level Functions"

        public static void ShowLabel(Label lblWarning, string warningMsgIndex, SolidColorBrush brushColor)
        {
            // warningMsgIndex is a resource key looked up through Global.rmLookup, not the text
            // itself.
            lblWarning.Content = Global.rmLookup.GetString(warningMsgIndex);
            lblWarning.Foreground = brushColor;
            lblWarning.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows an open-file dialog filtered by FileTypes. A positive FileSize also rejects,
        /// keeping the dialog open, any file whose extension is not exactly ".pem" or whose size
        /// exceeds FileSize bytes; a file of exactly FileSize passes.
        /// </summary>
        public static bool BrowseFile(string FileTypes, int FileSize, out string FullFilePath)
        {
            string error = "";
            var openFiledlg = new Microsoft.Win32.OpenFileDialog();
            // Clears any earlier state so FileName starts empty.
            openFiledlg.Reset();

            openFiledlg.Filter = FileTypes;
            if (FileSize > 0)
            {
                error = "File size exceeds its maximum allowed size of " + FileSize+" bytes";
                openFiledlg.FileOk += new System.ComponentModel.CancelEventHandler((object s, System.ComponentModel.CancelEventArgs ev) =>
                    {
                        string extn = Path.GetExtension(openFiledlg.FileName);
                        long size = new FileInfo(openFiledlg.FileName).Length;

                        if (extn != ".pem")
                        {
                            MessageBox.Show("Select a valid PEM file.", Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                            ev.Cancel = true;
                            return;
                        }

                        if (size > FileSize)
                        {
                            MessageBox.Show(error, Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                            ev.Cancel = true;
                        }

                    });
            }
            openFiledlg.ShowDialog();
            // Success is judged by FileName rather than ShowDialog's result; a cancelled dialog
            // leaves FileName empty after the Reset.
            if (!openFiledlg.FileName.Equals(System.String.Empty))
            {
                // Normalized to an absolute path.
                FullFilePath = Path.GetFullPath(openFiledlg.FileName);
                return true;
            }
            else
            {
                FullFilePath = System.String.Empty;
                return false;
            }
        }

        /// <summary>
        /// Counts entries of Digest type; GetADUserCount and GetCertAuthUserCount do the same for
        /// ADDomain and DASHCertificate. An empty list gives 0.
        /// </summary>
        public static int GetDashDigestUserCount()
        {
            int digestCount = 0; 
            foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
            {
                if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.Digest)
                {
                    digestCount++;
                }
            }

            return digestCount;
        }

        public static int GetADUserCount()
        {
            int ADCount = 0;
            foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
            {
                if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.ADDomain)
                {
                    ADCount++;
                }
            }

            return ADCount;
        }

        public static int GetCertAuthUserCount()
        {
            int CertAuthOnlyCount = 0;
            foreach (DASHAuthentication user in Global.provisioningData.dashAuthentications)
            {
                if (user.AuthenticationType == DASHAuthentication.AuthenticationTypes.DASHCertificate)
                {
                    CertAuthOnlyCount++;
                }
            }

            return CertAuthOnlyCount;
        }

        #endregion
    }
}
