namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors.Customizers
{
    /// <summary>
    /// The selectors of a target: an element inside the application of its card.
    /// </summary>
    internal class SelectorEditorTargetCustomizer : SelectorEditorCustomizerBase
    {
    }
}
