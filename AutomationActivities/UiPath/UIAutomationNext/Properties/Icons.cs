using System.IO;

namespace UiPath.UIAutomationNext.Properties
{
    /// <summary>
    /// The icons that the designers draw from their own files, embedded beside this class.
    /// </summary>
    internal static class Icons
    {
        /// <summary>The indicate icon, as SVG text in UTF-8.</summary>
        internal static byte[] ImageWidgetIndicate => Read("ImageWidgetIndicate.svg");

        private static byte[] Read(string name)
        {
            using var stream = typeof(Icons).Assembly.GetManifestResourceStream(typeof(Icons).Namespace + "." + name);
            using var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }
}
