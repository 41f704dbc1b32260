/*
 * Declares a window with position, width, variable name and default value. Show returns a nullable
 * bool, the shape of a WPF dialog result.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts
{
    internal interface IUseVariableWindowViewModel
    {
        double Width { get; }
        double Top { get; set; }
        double Left { get; set; }
        string VariableName { get; set; }
        string DefaultValue { get; set; }

        bool? Show();
    }
}
