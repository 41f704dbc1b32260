using System.Linq;
using System.Xml.Linq;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class XElementExtensions
    {
        /// <summary>
        /// The first child element with the local name, whatever namespace it is written in.
        /// </summary>
        public static XElement ElementIgnoreNamespace(this XElement element, string localName) =>
            element?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
    }
}
