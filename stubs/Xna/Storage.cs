// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Storage). A storage device
// is a real folder: the environment variable XNA_STORAGE_ROOT names its root, by default
// XnaStorage in the system's temporary folder, and each container is a folder below it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string Root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
            if (string.IsNullOrEmpty(Root))
                Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "XnaStorage");
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(Root, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
