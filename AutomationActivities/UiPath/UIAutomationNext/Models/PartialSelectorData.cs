using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A selector searched for below a parent node: the first match, or every match with FindAll.
    /// </summary>
    internal class PartialSelectorData : ISelectorData
    {
        public string Selector { get; set; }

        public bool FindAll { get; set; }

        public NElementVisibility? Visibility { get; set; }

        /// <summary>
        /// The target whose selector this is, when it is one.
        /// </summary>
        public ITarget Owner { get; set; }
    }
}
