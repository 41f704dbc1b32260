/*
 * Lists the states of the extract data selection flow, each labelled through a localized resource
 * name.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal enum DataSelectionState
    {
        /// <summary>
        /// nameof checks the resource key at compile time, so renaming a resource breaks the build
        /// rather than leaving a stale label.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.ExtractDataSelectionIdle))]
        Idle,
        [LocalizedDisplayName(nameof(Resources.ExtractDataSelectionSelectFirst))]
        SelectFirstElement,
        [LocalizedDisplayName(nameof(Resources.ExtractDataSelectionSelectSecond))]
        SelectSecondElement,
        [LocalizedDisplayName(nameof(Resources.ExtractDataSelectionSelectNextLink))]
        SelectNextLink
    }
}
