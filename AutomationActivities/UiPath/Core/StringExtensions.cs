using System.Linq;
using System.Xml;

namespace UiPath.Core
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Replaces each character that XML cannot hold, such as a control character, so the text
        /// can be kept in the workflow file.
        /// </summary>
        public static string CleanInvalidXmlChars(this string text, string replacement = "")
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return string.Concat(text.Select((c, i) =>
                XmlConvert.IsXmlChar(c) || (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], c))
                    || (i > 0 && XmlConvert.IsXmlSurrogatePair(c, text[i - 1]))
                    ? c.ToString()
                    : replacement));
        }
    }
}
