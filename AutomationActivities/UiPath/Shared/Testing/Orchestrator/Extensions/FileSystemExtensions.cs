#nullable disable
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;

namespace UiPath.Shared.Testing.Orchestrator.Extensions
{
    internal static class FileSystemExtensions
    {
        /// <summary>
        /// Caps suffixes at _9999 before giving up.
        /// </summary>
        private const int MaxRetriesFileName = 10000;

        public static string GetUniquePathWithUnderscore(this IFileSystem fileSystem, string path)
        {
            if (!fileSystem.File.Exists(path))
                return path;

            var count = 1;
            var fileBaseName = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            var dir = Path.GetDirectoryName(path);
            // Tries name_1, name_2 and so on until a free name is found or the cap is hit.
            while (fileSystem.File.Exists(path) && count < MaxRetriesFileName)
            {
                path = Path.Combine(dir, $"{fileBaseName}_{count}{extension}");
                count += 1;
            }

            // Hitting the cap throws even if the last candidate happened to be free.
            if (count == MaxRetriesFileName)
                throw new ArgumentException($"File already exits", nameof(path));

            return path;
        }

        /// <summary>
        /// Creates a new System.Uri instance and return the relative path.
        /// </summary>
        /// <param name="filePath">The input string.</param>
        /// <param name="referencePath">Relative reference path.</param>
        /// <param name="enforcePrimaryDirectorySeparator">Whether to enforce the primary directory separation character in the resulting relative path.</param>
        /// <remarks>In URI terms, path refers to the file path of the URI, starting from the first slash after the authority and continuing to the beginning of the query or fragment components. The base URI of the Uri instance can be changed with operations like combining.</remarks>
        /// <returns>
        ///     <paramref name="filePath"/> the input string converted to relative path.<br />
        ///     <see langword="null" /> is <paramref name="filePath"/> is null or <paramref name="referencePath"/> is in an invalid format.
        /// </returns>
        public static string MakeRelative(this string filePath, string referencePath, bool enforcePrimaryDirectorySeparator = false)
        {
            try
            {
                Uri referenceUri;
                // Uri treats a base without a trailing separator as a file, so its last segment
                // would drop out of relative paths; one is appended.
                if (referencePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                    || referencePath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    referenceUri = new Uri(referencePath);
                }
                else
                {
                    referenceUri = new Uri(referencePath + Path.DirectorySeparatorChar);
                }

                if (Uri.TryCreate(filePath, UriKind.Absolute, out var fullUri))
                {
                    var relativeUri = referenceUri.MakeRelativeUri(fullUri);
                    // MakeRelativeUri escapes characters such as spaces to %20; unescaping
                    // restores the file name.
                    var relativeFilePath = Uri.UnescapeDataString(relativeUri.OriginalString);
                    return enforcePrimaryDirectorySeparator ? relativeFilePath.EnforcePrimaryDirectorySeparator() : relativeFilePath;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError($"MakeRelative error {e}");
            }

            return null;
        }

        /// <summary>
        /// Turns forward slashes into the platform separator, for example a/b becomes a\b on
        /// Windows.
        /// </summary>
        public static string EnforcePrimaryDirectorySeparator(this string filePath)
            => filePath?.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
    }
}
