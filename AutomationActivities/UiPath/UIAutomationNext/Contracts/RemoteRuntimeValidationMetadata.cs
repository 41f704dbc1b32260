/*
 * Validation metadata for a remote runtime: the local driver version, the remote driver versions
 * and an error message.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class RemoteRuntimeValidationMetadata : INodeValidationMetadata
    {
        public string LocalDriverVersion { get; set; }

        public IEnumerable<string> RemoteDriverVersions { get; set; }

        public string ErrorMessage { get; set; }
    }
}
