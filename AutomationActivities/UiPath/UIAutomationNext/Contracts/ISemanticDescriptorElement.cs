using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A descriptor of an element that semantic extraction found on the screen.
    /// </summary>
    internal interface ISemanticDescriptorElement : IDescriptorElement
    {
        ISemanticElement Element { get; }
    }
}
