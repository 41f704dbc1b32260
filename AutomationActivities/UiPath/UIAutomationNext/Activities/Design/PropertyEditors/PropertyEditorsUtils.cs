/*
 * Two inline property editors and their option lists. Each editor loads its inline template by key
 * from the shared editor resources. Each static All list holds the localized values of one enum
 * and is computed once, when its class is first used.
 */
using System.Collections.Generic;
using System.Windows;
using System.Activities.Presentation.PropertyEditing;

using UiPath.Core.Activities.Design;
using UiPath.Shared;

using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    internal class NavigateBrowserActionEditor : PropertyValueEditor
    {
        public NavigateBrowserActionEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["NavigateBrowserActionEditor"];
        }
    }

    internal static class NavigateBrowserActions
    {
        /// <summary>
        /// Static readonly, so the values are localized once; a later culture change does not
        /// refresh them.
        /// </summary>
        public static readonly IEnumerable<LocalizedEnum> All = LocalizedEnum<NNavigateBrowserAction>.GetLocalizedValues();
    }

    internal class CheckStateModeEditor : PropertyValueEditor
    {
        public CheckStateModeEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["CheckStateModeEditor"];
        }
    }

    internal static class CheckStateModes
    {
        public static readonly IEnumerable<LocalizedEnum> All = LocalizedEnum<NCheckStateMode>.GetLocalizedValues();
    }
}
