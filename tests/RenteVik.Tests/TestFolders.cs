using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteVik.Tests
{
    /// <summary>
    /// Points Global's fixed and secure paths at new temporary folders, each with its FolderName
    /// folder, and resets the session's provisioning data.
    /// </summary>
    public abstract class TestFolders : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "RenteVik.Tests", Guid.NewGuid().ToString("N"));

        protected TestFolders()
        {
            Global.fixedFilepath = Path.Combine(Root, "fixed");
            Global.pathToFile = Path.Combine(Root, "secure");
            Directory.CreateDirectory(Path.Combine(Global.fixedFilepath, "Data"));
            Directory.CreateDirectory(Path.Combine(Global.pathToFile, "Data"));
            Global.provisioningData = new ProvisioningData();
        }

        protected static string SecureFile(params string[] parts) => Path.Combine(Global.pathToFile, Path.Combine(parts));

        public void Dispose() => Directory.Delete(Root, true);
    }
}
