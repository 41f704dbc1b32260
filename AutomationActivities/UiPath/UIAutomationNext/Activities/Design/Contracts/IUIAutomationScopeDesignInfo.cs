/*
 * Design-time scope info with change notification that adds a display name, an icon, model items,
 * selected and loose flags, and the selector of the application window.
 */
using System.ComponentModel;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IUIAutomationScopeDesignInfo : IUIAutomationScopeInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Declared with new, so it hides any inherited DisplayName and is settable here.
        /// </summary>
        new string DisplayName { get; set; }

        object Icon { get; set; }

        System.Activities.Presentation.Model.ModelItem ScopeModelItem { get; set; }

        System.Activities.Presentation.Model.ModelItem GuidPropertyModelItem { get; set; }

        bool IsSelected { get; set; }

        bool IsLoose { get; set; }

        /// <summary>The selector of the scope's application window.</summary>
        System.Activities.InArgument<string> Selector { get; }
    }
}
