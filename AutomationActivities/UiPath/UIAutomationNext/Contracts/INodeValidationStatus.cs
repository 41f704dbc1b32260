using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The outcome of validating a node: its error, if any, and the extension it needs.
    /// </summary>
    internal interface INodeValidationStatus
    {
        IUiNodeX Node { get; }

        ExtensionType ExtensionToInstall { get; }

        NodeValidationError Error { get; }

        INodeValidationMetadata Metadata { get; }
    }
}
