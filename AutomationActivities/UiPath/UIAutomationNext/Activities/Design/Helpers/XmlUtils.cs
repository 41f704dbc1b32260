using System.IO;
using System.Linq;
using System.Xml;
using System.Text;

namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    internal static class XmlUtils
    {
        /// <summary>
        /// Removes only tabs and the current platform's newline, so a lone '\n' or spaces survive;
        /// this reverses FormatXml's tab indentation.
        /// </summary>
        public static string UnformatXml(string xmlText)
        {
            StringBuilder sb = new StringBuilder(xmlText);

            sb.Replace("\t", "");
            sb.Replace(System.Environment.NewLine, "");

            return sb.ToString();
        }

        /// <summary>
        /// Joins the lines of the text, each trimmed, with the given separator; null stays null.
        /// </summary>
        public static string ToSingleLine(this string text, string separator)
        {
            return text == null ? null : string.Join(separator, text.Split(new[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None).Select(line => line.Trim()));
        }

        /// <summary>
        /// Returns the input unchanged when it cannot be parsed or formatting fails, so callers
        /// never see an exception.
        /// </summary>
        public static string FormatXml(string xmlText)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(xmlText);
                var sb = new StringBuilder();
                using (var writer = new XmlTextWriter(new StringWriter(sb))
                {
                    QuoteChar = '\'',
                    Formatting = Formatting.Indented,
                    // sets the number of characters to use for indenting as 1 for default maintaining same as original XAML format
                    Indentation = 1,
                    // set the character to indent with tabs by character if set to default the indent will be by space
                    IndentChar = '\t'
                })
                {
                    doc.Save(writer);
                }
                // The first line written is the XML declaration that Save emits; everything up to
                // and including the first newline is dropped.
                string doctypeRemoved = sb.ToString();
                int removeFirstLine = doctypeRemoved.IndexOf(System.Environment.NewLine, System.StringComparison.Ordinal);
                // If no newline exists, IndexOf gives -1 and the whole string is returned minus
                // its first newline-length characters.
                return doctypeRemoved.Substring(removeFirstLine + System.Environment.NewLine.Length);
            }
            catch
            {
                return xmlText;
            }
        }
    }
}
