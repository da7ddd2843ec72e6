/*
 * Checks that Log, when its folder cannot be created, drops the line and leaves its private
 * initialiazed flag false, by pointing XDG_DATA_HOME at a temporary root.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace RenteVik.Tests
{
    public class LogTests : TestFolders
    {
        /// <summary>
        /// The log folder's parent is a file, so the first log call cannot make its listener.
        /// </summary>
        [Fact]
        public void ALogFolderThatCannotBeMadeDropsTheLine()
        {
            FieldInfo initialized = typeof(Log).GetField("initialiazed", BindingFlags.NonPublic | BindingFlags.Static);
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Directory.CreateDirectory(Root);
            File.WriteAllText(Path.Combine(Root, "LANLETRA"), string.Empty);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
            // Clearing the flag makes Log.Info try its set-up again, even if an earlier test had
            // finished it.
            initialized.SetValue(null, false);
            try
            {
                Log.Info("dropped");
                Assert.False((bool)initialized.GetValue(null));
            }
            finally
            {
                // Both are put back so that later tests log under the real data home and set up
                // afresh.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                initialized.SetValue(null, false);
            }
        }
    }
}
