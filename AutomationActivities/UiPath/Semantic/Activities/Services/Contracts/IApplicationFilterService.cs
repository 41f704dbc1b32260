/*
 * Declares checks keyed by process name: a lookup of a SpecializedApp and several boolean tests,
 * one of which also takes a UI node.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IApplicationFilterService
{
    SpecializedApp GetSpecializedApp(string processName);
    bool IsPowerPointApplication(string processName);
    bool IsSelectionIgnoredApplication(IUiNodeX nodeX, string processName);
    bool IsCurrentProcess(string processName);
}
