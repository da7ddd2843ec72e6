using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace RenteVik.Utilities
{
    class Utils
    {
        /// <summary>
        /// Generates base Configuration file path.
        /// </summary>
        public static string GetBaseConfigurationFullPath()
        {
            return Path.Combine(Global.pathToFile, System.Configuration.ConfigurationManager.AppSettings.Get("BaseconfigurationfolderName"));
        }

        /// <summary>
        /// Generates base Configuration file path.
        /// </summary>
        public static DirectoryInfo GetBaseConfigurationDirectory()
        {
            return new DirectoryInfo(Path.Combine(Global.pathToFile, System.Configuration.ConfigurationManager.AppSettings.Get("BaseconfigurationfolderName")));
        }

        /// <summary>
        /// This methos is intended to generate the profile directory path.
        /// </summary>
        public static string GetProfileDirectoryPath()
        {
            return Path.Combine(Global.pathToFile, Global.profilePath);
        }

        /// <summary>
        /// Executes an Exe with the second tuple as an input
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        public static bool RunCommands(string cd, string item1, string item2)
        {
            Log.Info("Processing commands, CD: " + cd);
            Log.Info("Exe path: " + item1);
            Log.Info("Arguments: " + item2);

            bool success = true;
            try
            {
                var process = new System.Diagnostics.Process();

                process.StartInfo.FileName = item1;
                process.StartInfo.WorkingDirectory = cd;
                process.StartInfo.Arguments = item2;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.Verb = "runas";
                process.Start();
                while (!process.StandardOutput.EndOfStream)
                {
                    string line = process.StandardOutput.ReadLine();
                    Console.WriteLine(line);
                    Log.Info("Response: " + line);
                }
                process.Close();
            }
            catch (Exception ex)
            {
                success = false;
                Log.WriteExceptionLog("Exception :" + ex.Message);
            }

            return success;
        }

        public enum StringValidationReturnTypes
        {
            VALID_STRING,
            EMPTY_STRING,
            LESS_THAN_MINIMUM,
            MORE_THAN_MAXIMUM
        }

        /// <summary>
        /// Validates whether the string has minimum and maximum characters
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="minCharacters"></param>
        /// <param name="maxCharacters"></param>
        /// <returns></returns>
        public static StringValidationReturnTypes ValidateStringForMinMax(string inputString,
            int minCharacters = 0, int maxCharacters = 99999)
        {
            inputString = inputString.Trim();
            if (inputString.Length == 0)
            {
                return StringValidationReturnTypes.EMPTY_STRING;
            }
            else if (inputString.Length < minCharacters)
            {
                return StringValidationReturnTypes.LESS_THAN_MINIMUM;
            }
            else if (inputString.Length > maxCharacters)
            {
                return StringValidationReturnTypes.MORE_THAN_MAXIMUM;
            }
            else
            {
                return StringValidationReturnTypes.VALID_STRING;
            }
        }

        /// <summary>
        /// Method to show the Labels
        /// </summary>
        public static void ShowLabel(Label lblWarning, string warningMsgIndex, SolidColorBrush brushColor)
        {
            lblWarning.Content = Global.rmLookup.GetString(warningMsgIndex);
            lblWarning.Foreground = brushColor;
            lblWarning.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Browes for a file
        /// </summary>
        public static bool BrowseFile(string FileTypes, int FileSize, out string FullFilePath)
        {
            string message;

            // create an OpenFileDialog
            FileDialog dlg = new OpenFileDialog();
            dlg.Reset();
            dlg.Filter = FileTypes;

            if (FileSize > 0)
            {
                // validate file size
                message = "File size exceeds its maximum allowed size of " + FileSize.ToString() + " bytes";
                dlg.FileOk += (s, ev) =>
                {
                    string selectedFileExtension = Path.GetExtension(dlg.FileName);
                    long selectedFileSize = new FileInfo(dlg.FileName).Length;

                    // check file type
                    if (selectedFileExtension != ".pem")
                    {
                        MessageBox.Show("Select a valid PEM file.", Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        ev.Cancel = true;
                        return;
                    }

                    // check file size
                    if (selectedFileSize > FileSize)
                    {
                        MessageBox.Show(message, Global.APPNAME, MessageBoxButton.OK, MessageBoxImage.Warning);
                        ev.Cancel = true;
                    }
                };
            }

            dlg.ShowDialog();

            if (!dlg.FileName.Equals(string.Empty))
            {
                FullFilePath = Path.GetFullPath(dlg.FileName);
                return true;
            }

            FullFilePath = string.Empty;
            return false;
        }
    }
}
