using System.Collections.Generic;
using UiPath.UIAutomationCore.UiExplorer;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core
{
    /// <summary>
    /// Gives the values of the variables and arguments a selector names as placeholders.
    /// </summary>
    public interface IPlaceholderResolver
    {
        List<InternalPlaceholder> AddedVariables { get; }

        List<InternalPlaceholder> AddedArguments { get; }

        NBrowserType? RuntimeBrowser { get; set; }

        bool Exists(string name);

        bool IsValidName(string name);

        Dictionary<string, InternalPlaceholder> GetVariables();

        Dictionary<string, InternalPlaceholder> GetArguments();

        void UpdateVariables();

        void UpdateArguments();

        /// <summary>
        /// The selector with each placeholder replaced by its value; the placeholders that have no
        /// value are given back.
        /// </summary>
        string ResolveProperties(string selector, out IReadOnlyCollection<string> notDefined);
    }
}
