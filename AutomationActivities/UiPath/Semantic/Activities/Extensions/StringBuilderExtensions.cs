using System.Collections.Generic;
using System.Text;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    /// <summary>
    /// Contains the <see langword="static"/> extension methods for the <see cref="StringBuilder"/> class. 
    /// </summary>
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends a list of <see cref="ISchemaElement"/> information to the <see cref="StringBuilder"/>.
        /// </summary>
        /// <param name="sb">A <see cref="StringBuilder"/> to append the values to.</param>
        /// <param name="elements">A list of <see cref="ISchemaElement"/> to get the values from.</param>
        /// <returns>A non-null instance of the <see cref="StringBuilder"/> that it was called on.</returns>
        public static StringBuilder AppendInlineSchema(this StringBuilder sb, IEnumerable<ISchemaElement> elements)
        {
            // Each element becomes a "name: value" line. The blank line after the list separates
            // this block from any text appended next, and is written even when the list is empty.
            foreach (var element in elements)
                sb.AppendLine($"{element.GetDisplayName(false)}: {element.Value}");
            sb.AppendLine();
            return sb;
        }
    }
}
