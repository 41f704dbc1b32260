using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary.Repositories
{
    internal static class ObjectRepositoryExtensions
    {
        /// <summary>
        /// The hash of the object's content, without its library reference and hash, so that the
        /// same content always gives the same hash.
        /// </summary>
        public static Task<string> GenerateHash(this ObjectRepository repo, IObjectReference source, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var copy = source.ShallowCopy();
            copy.Reference = copy.ContentHash = null;
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(LibraryService.Serialize(copy).ToString()));
                return Task.FromResult(BitConverter.ToString(hash).Replace("-", string.Empty));
            }
        }
    }
}
