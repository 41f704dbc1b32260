using System;
using System.IO;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The file system as the services use it; the Try methods answer false where System.IO throws.
    /// </summary>
    internal class FileSystemService : Contracts.IFileSystemService
    {
        public bool FileExists(string path) => File.Exists(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public string GetTempFileName(string format, bool create)
        {
            // The format needs a {0} placeholder for the GUID: "ui_{0}.png" gives ui_ plus 32 hex
            // digits plus .png. Without one, every call returns the same path.
            var path = Path.Combine(Path.GetTempPath(), string.Format(format, Guid.NewGuid().ToString("N")));
            if (create)
            {
                // The stream is disposed at once, so the empty file exists but is not held open
                // when the caller gets the path.
                File.Create(path).Dispose();
            }

            return path;
        }

        public string GetFileNameSafe(string path)
        {
            try
            {
                // Path characters that this runtime rejects answer null instead of throwing.
                return Path.GetFileName(path);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public bool TryReadAllText(string path, out string text)
        {
            string read = null;
            // A lambda cannot assign an out parameter, so the text goes through a local and is
            // copied out afterwards. It stays null when reading fails.
            var done = Try(() => read = File.ReadAllText(path));
            text = read;
            return done;
        }

        public bool TryWriteAllText(string path, string text) => Try(() => File.WriteAllText(path, text));

        public bool TryWriteAllBytes(string path, byte[] bytes) => Try(() => File.WriteAllBytes(path, bytes));

        public bool TryGetFiles(string path, string searchPattern, out string[] files)
        {
            string[] found = null;
            var done = Try(() => found = Directory.GetFiles(path, searchPattern));
            files = found;
            return done;
        }

        public bool TryDeleteFile(string path) => Try(() => File.Delete(path));

        public bool TryDeleteDirectory(string path, bool recursive) => Try(() => Directory.Delete(path, recursive));

        private static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
            {
                return false;
            }
        }
    }
}
