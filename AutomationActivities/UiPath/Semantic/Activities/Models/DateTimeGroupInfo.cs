/*
 * Groups separate UI elements that each hold one part of a date under a shared label and parent.
 * Elements are appended in call order. IsDayMonthYear checks that the group is exactly day, month
 * and year. GetFormat joins each element's own format in that same insertion order.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Models
{
    internal class DateTimeGroupElement : IGroupElementInfo
    {
        public DateTimeGroupElement(IRawUiNodeElement element, DateTimeComponentType component)
        {
            Element = element;
            Component = component;
        }

        public IRawUiNodeElement Element { get; }

        public DateTimeComponentType Component { get; }

        /// <summary>
        /// Taken from the element's anchor content text, so it is null when the element has no
        /// anchor.
        /// </summary>
        public string Label => Element.Anchor?.ContentText;

        public string GetFormat() => Element.DateTimeInfo?.FormatInfo?.Format;
    }

    internal class DateTimeGroupInfo : IDateTimeGroupInfo
    {
        private readonly List<DateTimeGroupElement> _elements = new ();

        public IRawUiNodeElement Label { get; set; }

        public IRawUiNodeElement Parent { get; set; }

        public string TextLabel => Label?.Text;

        public IEnumerable<IGroupElementInfo> Elements => _elements;

        public void AddElement(IRawUiNodeElement element, DateTimeComponentType component, string format)
        {
            _elements.Add(new DateTimeGroupElement(element, component));
        }

        public bool IsDayMonthYear()
        {
            // True only for exactly three elements covering day, month and year once each; a
            // fourth element, or two Day elements with no Year, makes it false.
            return _elements.Any(e => e.Component == DateTimeComponentType.Day)
                && _elements.Any(e => e.Component == DateTimeComponentType.Month)
                && _elements.Any(e => e.Component == DateTimeComponentType.Year)
                && _elements.Count == 3;
        }

        public string GetFormat()
        {
            // Formats follow insertion order, so day, month and year added with dd, MM and yyyy
            // give "dd MM yyyy". An empty group yields an empty string.
            var components = _elements.Select(f => f.GetFormat()).ToArray();

            // If any part lacks a format, the whole group is treated as having none, and null is
            // returned rather than a partial pattern.
            if (components.Any(string.IsNullOrWhiteSpace))
            {
                return null;
            }

            return string.Join(" ", components);
        }
    }
}
