using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// The target preview of a for-each over the UI elements an extraction finds; its object
    /// library container tells, by it, a for-each's incompatible drop from an extraction's.
    /// </summary>
    internal class ForEachUiElementViewModel : ExtractDataTargetViewModel
    {
        public ForEachUiElementViewModel(IServiceResolver resolver)
            : base(resolver)
        {
        }
    }
}
