/*
 * The outcome of validating one UI node: the node itself, an error, the extension to install and
 * extra metadata. WithError builds a status that carries only a node and an error.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class NodeValidationStatus : INodeValidationStatus
    {
        public NodeValidationStatus(IUiNodeX nodeX = null)
        {
            Node = nodeX;
        }

        public IUiNodeX Node { get; }

        public ExtensionType ExtensionToInstall { get; set; }

        public NodeValidationError Error { get; set; }

        public INodeValidationMetadata Metadata { get; set; }

        /// <summary>
        /// ExtensionToInstall and Metadata keep their default values.
        /// </summary>
        public static INodeValidationStatus WithError(IUiNodeX nodeX, NodeValidationError error)
        {
            return new NodeValidationStatus(nodeX) { Error = error };
        }
    }
}
