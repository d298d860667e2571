using System.IO;

namespace FileHelpers
{
    /// <summary>
    /// Watches the hot folder that its constructor names.
    /// </summary>
    class MyFileSystemWatcher : FileSystemWatcher
    {
        public MyFileSystemWatcher(string path) : base(path)
        {
        }
    }
}
