using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// How a model item outside any workflow is made: the variables it offers to its editors.
/// </summary>
internal class DetachedModelItemOptions
{
    public IVariablesProvider VariablesProvider { get; set; }
}
