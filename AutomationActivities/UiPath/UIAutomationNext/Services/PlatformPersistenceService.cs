using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps each text in a file of its own under the local application data of the user, the key
    /// giving the file's path.
    /// </summary>
    internal class PlatformPersistenceService : IPlatformPersistenceService
    {
        private readonly string _root;

        public PlatformPersistenceService()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "UIAutomation", "Persistence"))
        {
        }

        internal PlatformPersistenceService(string root)
        {
            _root = root;
        }

        public Task<string> ReadAsync(string key, CancellationToken token)
        {
            var path = GetPath(key);
            return Task.FromResult(File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : null);
        }

        public Task WriteAsync(string key, string content, CancellationToken token)
        {
            var path = GetPath(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content, Encoding.UTF8);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The parts of the key separated by '/' become folders; characters that a file name cannot
        /// hold become '_'.
        /// </summary>
        private string GetPath(string key)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var parts = key.Split('/').Select(part => new string(part.Select(c => invalid.Contains(c) ? '_' : c).ToArray()));
            return Path.Combine(new[] { _root }.Concat(parts).ToArray()) + ".json";
        }
    }
}
