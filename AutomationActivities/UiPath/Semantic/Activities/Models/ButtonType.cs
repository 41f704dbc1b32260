/*
 * Button roles. Default is the first member and the zero value.
 */
namespace UiPath.Semantic.Activities.Models;
internal enum ButtonType
{
    Default,
    Close,
    Submit,
    Reset
}
