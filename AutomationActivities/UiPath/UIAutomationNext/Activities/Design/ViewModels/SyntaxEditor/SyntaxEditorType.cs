/*
 * Lists the syntax kinds an editor can take; Text comes first, so it is the default.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor
{
    public enum SyntaxEditorType
    {
        Text,
        Xml,
        CSharp,
        JSON,
    }
}
