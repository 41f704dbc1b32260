using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The text's UTF-8 bytes in base 64.
        /// </summary>
        /// <summary>
        /// What a secret text is written as where it is kept or shown: a fixed mask that tells
        /// neither the text nor its length; an empty or null text stays as it is.
        /// </summary>
        public static string ToPasswordMask(this string text) => string.IsNullOrEmpty(text) ? text : "********";

        public static string ToBase64(this string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Text that XAML takes as it is: a leading brace, which would start a markup extension,
        /// gets the {} escape.
        /// </summary>
        public static string ToSafeXaml(this string text)
        {
            return text != null && text.StartsWith("{") ? "{}" + text : text;
        }

        /// <summary>
        /// The index of the last character that matches; -1 when none does.
        /// </summary>
        public static int LastIndexOf(this string text, Func<char, bool> predicate)
        {
            for (var i = text.Length - 1; i >= 0; i--)
            {
                if (predicate(text[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The text as a format with the given arguments filled in.
        /// </summary>
        public static string Format(this string format, params object[] args) => string.Format(format, args);

        public static byte[] ToByteArray(this string text) => Encoding.UTF8.GetBytes(text);

        public static string ToUTF8String(this byte[] bytes) => Encoding.UTF8.GetString(bytes);

        /// <summary>
        /// A readable stream of the text's UTF-8 bytes, at its start.
        /// </summary>
        public static MemoryStream ToMemoryStream(this string text) => new MemoryStream(text.ToByteArray());

        public static MemoryStream ToMemoryStream(this byte[] bytes) => new MemoryStream(bytes);

        /// <summary>
        /// The bytes that a base 64 text holds.
        /// </summary>
        public static byte[] FromBase64(this string base64) => Convert.FromBase64String(base64);

        /// <summary>
        /// The image that a base 64 text holds.
        /// </summary>
        public static Image Base64ToImage(this string base64)
        {
            using var stream = new MemoryStream(Convert.FromBase64String(base64));
            return new Bitmap(Image.FromStream(stream));
        }

        /// <summary>
        /// A text that stands for the given one in telemetry without telling it: the hex SHA-256 of
        /// its UTF-8 bytes; the same text always gives the same value.
        /// </summary>
        public static string Anonymize(this string text)
        {
            using var sha = SHA256.Create();
            return BitConverter.ToString(sha.ComputeHash(text.ToByteArray())).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// A hash of the text that is the same in every process and run (string.GetHashCode is
        /// not, where hashing is randomized): two 32-bit halves mixed over the text's UTF-16
        /// code units, two at a time.
        /// </summary>
        public static int GetNonRandomizedHashCode(this string text)
        {
            uint hash1 = (5381 << 16) + 5381;
            uint hash2 = hash1;
            uint Pair(int index) =>
                (index < text.Length ? text[index] : 0u) | ((index + 1 < text.Length ? (uint)text[index + 1] : 0u) << 16);
            uint Rotate(uint value) => (value << 5) | (value >> 27);

            var index = 0;
            var length = text.Length;
            while (length > 2)
            {
                length -= 4;
                hash1 = (Rotate(hash1) + hash1) ^ Pair(index);
                hash2 = (Rotate(hash2) + hash2) ^ Pair(index + 2);
                index += 4;
            }

            if (length > 0)
            {
                hash2 = (Rotate(hash2) + hash2) ^ Pair(index);
            }

            return unchecked((int)(hash1 + hash2 * 1566083941));
        }

        public static bool IsWordFile(this string path) => path.HasFileExtension(".doc", ".docx");

        public static bool IsPowerPointFile(this string path) => path.HasFileExtension(".ppt", ".pptx");

        public static bool IsCsvFile(this string path) => path.HasFileExtension(".csv");

        public static bool IsExcelFile(this string path) => path.HasFileExtension(".xls", ".xlsx", ".xlsm", ".xlsb");

        public static bool IsTextFile(this string path) => path.HasFileExtension(".txt");

        public static bool IsImageFile(this string path) => path.HasFileExtension(".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff");

        /// <summary>
        /// Whether the text matches a wildcard pattern (* and ?), case-insensitive and trimmed.
        /// </summary>
        public static bool IsWildcardMatch(this string text, string pattern) => UiPath.Shared.Text.TextMatcher.IsWildcardMatch(pattern, text);

        private static bool HasFileExtension(this string path, params string[] extensions) =>
            !string.IsNullOrWhiteSpace(path) && extensions.Any(e => path.Trim().EndsWith(e, StringComparison.OrdinalIgnoreCase));
    }
}
