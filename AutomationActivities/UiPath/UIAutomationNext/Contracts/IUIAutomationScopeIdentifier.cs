using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A scope activity of another package (a spreadsheet, a mail client ...) in whose application
    /// the UI activities inside it may act.
    /// </summary>
    public interface IUIAutomationScopeIdentifier
    {
        /// <summary>
        /// The names of the processes of the scope's application, such as excel.exe; null when
        /// the scope does not tell.
        /// </summary>
        IEnumerable<string> ProcessNames { get; }

        /// <summary>The identifier by which the activities inside name the scope.</summary>
        string ScopeGuid { get; }
    }
}
