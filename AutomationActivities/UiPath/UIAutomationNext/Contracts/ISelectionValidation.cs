using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What a pick needs that the selection's provider leaves to the selection service, to be done
/// once the selection has closed.
/// </summary>
internal interface ISelectionValidation
{
    ExtensionType ExtensionToInstall { get; }

    /// <summary>
    /// Details of the validation, such as the Java runtime the Java bridge goes into.
    /// </summary>
    INodeValidationMetadata Metadata { get; }
}
