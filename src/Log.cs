/*
 * Appends timestamped lines to a per-user log file named after the executing assembly. Every
 * public method first calls InitializeLog, which creates the folder and a TextWriterTraceListener
 * once, adds it to the shared Trace listeners and sets a flag so that later calls return early.
 * Each line is flushed as soon as it is written. When a write throws, Debug, Info and
 * WriteExceptionLog force a new listener, while exception passes the failure to WriteExceptionLog.
 */
namespace RenteVik
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Runtime.Serialization.Json;
    using System.Threading;

    /// <summary>
    /// Class for Application Log.
    /// </summary>
    internal class Log
    {
        /// <summary>
        /// Log Listener.
        /// </summary>
        public static TextWriterTraceListener LogListener;

        /// <summary>
        /// The assembly's simple name, which becomes the log file name with .log added.
        /// </summary>
        private static string FileName;

        /// <summary>
        /// Stays false until a listener has been created, and after that it makes non-forced calls
        /// skip setup.
        /// </summary>
        private static bool initialiazed;

        /// <summary>
        /// Initializes the log.
        /// </summary>
        /// <param name="ForceInitialze">if set to <c>true</c> [force initialze].</param>
        /// <returns>Success.</returns>
        private static bool InitializeLog(bool ForceInitialze = false)
        {
            bool retVal = true;

            try
            {
                // A forced call passes over this check, so a broken listener can be replaced after
                // a failed write.
                if (!ForceInitialze && initialiazed)
                {
                    return retVal;
                }

                FileName = Assembly.GetExecutingAssembly().GetName().Name.ToString();
                // Sits under the per-user local application data folder, so each Windows user has
                // a separate log.
                string aMDdirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANLETRA", "Provisioning Console");
                if (!Directory.Exists(aMDdirectory))
                {
                    // Creates the LANLETRA level and the Provisioning Console level together when
                    // both are missing.
                    Directory.CreateDirectory(aMDdirectory);
                }

                // A listener replaced after a failed write is closed and leaves the Trace
                // listeners, so its file handle is released.
                if (LogListener != null)
                {
                    System.Diagnostics.Trace.Listeners.Remove(LogListener);
                    LogListener.Close();
                }

                // Appends to an existing log file, so old entries are kept from one run to the
                // next.
                LogListener = new TextWriterTraceListener(System.IO.Path.Combine(aMDdirectory, FileName + ".log"));
                // Being in Trace.Listeners, this listener also receives Trace output from any
                // other code in the process.
                System.Diagnostics.Trace.Listeners.Add(LogListener);
                // Set only after the listener exists. If anything above throws, the flag stays
                // false and the next call tries again.
                initialiazed = true;
            }
            catch (Exception)
            {
                // Nothing is logged here: logging would call back into this method and, with no
                // listener, recurse without end. The callers' writes then fail and are dropped.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Function to grant full permission.
        /// </summary>
        /// <param name="filePath">File Path.</param>
        public static void GrantFullAccess(string filePath)
        {
        }

        /// <summary>
        /// Function to write the Exception log.
        /// </summary>
        /// <param name="logstring">Log string.</param>
        public static void WriteExceptionLog(string logstring)
        {
            try
            {
                // Reuses the current listener if one is already set up.
                InitializeLog(false);
                try
                {
                    // The line holds the invariant date and time to the second, a colon,
                    // three-digit milliseconds, the managed thread id in brackets, then [DEBUG]
                    // and the text.
                    LogListener.WriteLine(DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo) + ":" + DateTime.Now.ToString("fff ") + " [" + Thread.CurrentThread.ManagedThreadId.ToString() + "] [DEBUG]  " + logstring);
                    // Flushing after every line puts each entry on disk at once, even if the
                    // process then stops.
                    LogListener.Flush();
                }
                catch (Exception ex)
                {
                    // Rebuilds the listener. The line that failed is not written again.
                    InitializeLog(true);
                }
            }
            catch (Exception e)
            {
                WriteExceptionLog("Exception :" + e.Message);
            }
        }

        /// <summary>
        /// Function to debug the log.
        /// </summary>
        /// <param name="logstring">Log string.</param>
        public static void Debug(string logstring)
        {
            // Sets up the listener on first use only.
            InitializeLog();

            try
            {
                // Uses the same line format as WriteExceptionLog.
                LogListener.WriteLine(DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo) + ":" + DateTime.Now.ToString("fff ") + " [" + Thread.CurrentThread.ManagedThreadId.ToString() + "] [DEBUG]  " + logstring);
                LogListener.Flush();
            }
            catch (Exception ex)
            {
                // Forces a new listener, as WriteExceptionLog does after a failed write.
                InitializeLog(true);
            }
        }

        /// <summary>
        /// Function to generate Info Log.
        /// </summary>
        /// <param name="logstring">Log string.</param>
        public static void Info(string logstring)
        {
            InitializeLog();

            try
            {
                // Also tagged [DEBUG], so Info lines and Debug lines look the same in the file.
                LogListener.WriteLine(DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo) + ":" + DateTime.Now.ToString("fff ") + " [" + Thread.CurrentThread.ManagedThreadId.ToString() + "] [DEBUG]  " + logstring);
                LogListener.Flush();
            }
            catch (Exception ex)
            {
                // Forces a new listener, as Debug does.
                InitializeLog(true);
            }
        }

        /// <summary>
        /// Function to log exception.
        /// </summary>
        /// <param name="exception">exception</param>
        public static void exception(Exception exception)
        {
            try
            {
                InitializeLog();
                // The message runs straight into the stack trace, with no timestamp or separator.
                // An exception that was never thrown has a null StackTrace, which the
                // concatenation treats as empty.
                LogListener.WriteLine("ExceptionError: " + exception.Message + exception.StackTrace);
                LogListener.Flush();
            }
            catch (Exception ex)
            {
                // A null argument or a write failure ends up here and is recorded through
                // WriteExceptionLog.
                WriteExceptionLog("Exception :" + ex.Message);
            }
        }
    }
}
