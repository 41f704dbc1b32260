/*
 * Carries an editable web element's kind, its current value, and whether all its text is selected.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services.Js;

internal class WebInputInfo
{
    public WebEditableElementType Type { get; set; }
    public string Value { get; set; }
    public bool IsWholeTextSelected { get; set; }
}
