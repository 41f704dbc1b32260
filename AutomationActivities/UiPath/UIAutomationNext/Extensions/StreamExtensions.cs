using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class StreamExtensions
    {
        /// <summary>
        /// The bytes of the stream from where it stands to its end, read a buffer at a time.
        /// </summary>
        public static byte[] ReadToEnd(this Stream stream, int bufferSize)
        {
            using var result = new MemoryStream();
            var buffer = new byte[bufferSize];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                result.Write(buffer, 0, read);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Decodes the bytes of a span, as the framework's own decoder takes arrays only.
        /// </summary>
        public static string GetString(this Encoding encoding, Span<byte> bytes) => encoding.GetString(bytes.ToArray());

        /// <summary>
        /// The content as text; the framework's own reading takes no token, so a cancelled token
        /// stops it before it starts.
        /// </summary>
        public static Task<string> ReadAsStringAsync(this HttpContent content, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return content.ReadAsStringAsync();
        }
    }
}
