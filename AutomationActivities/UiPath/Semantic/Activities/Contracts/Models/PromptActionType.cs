/*
 * Public action kinds numbered by declaration order from None as 0, so inserting a member
 * renumbers those after it.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public enum PromptActionType
{
    None,
    Click,
    DoubleClick,
    TypeInto,
    SelectItem,
    SetValue,
    Check,
    Highlight,
    Hover,
    GetText,
    Wait,
    NavigateBrowser,
    GoToUrl,
    MouseScroll,
    Finish,
    ExtractInfoFromScreen,
    Write,
    Focus,
    Select
}
