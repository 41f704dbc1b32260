/*
 * Validation data for a selection: the extension to install, a help link, and whether help was
 * requested. It also carries Java metadata holding a runtime path.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class JavaValidationMetadata : INodeValidationMetadata
    {
        public string JrePath { get; set; }
        /// <summary>
        /// Always null for Java; only the path is carried.
        /// </summary>
        public string ErrorMessage => default;
    }

    internal class SelectionValidation : ISelectionValidation
    {
        public ExtensionType ExtensionToInstall { get; set; }

        public string HelpUrl { get; set; }

        public bool IsHelpRequested { get; set; }
        public INodeValidationMetadata Metadata { get; set; }
    }
}
