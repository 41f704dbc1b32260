/*
 * Holds four localized messages for attach-document code, copied from the UIAutomationNext
 * resource properties when an instance is built. Instance creates one on first read and returns
 * that same object afterwards, though the public constructor still allows separate instances.
 */
using UiPath.Shared.Testing.Orchestrator.Services;

namespace UiPath.Shared.Testing.Orchestrator.Localization
{
    internal class AttachDocumentSharedStrings
    {
        private static AttachDocumentSharedStrings s_Instance;

        public static AttachDocumentSharedStrings Instance
        {
            get
            {
                s_Instance = s_Instance ?? new AttachDocumentSharedStrings();
                return s_Instance;
            }
        }

        public AttachDocumentSharedStrings() : base()
        {
            // Each string is read once here; the get-only properties then keep returning these
            // stored values.
            AttachDocumentSkipped = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AttachDocumentSkipped;
            RobotNotConnectedToOrchestrator = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.RobotNotConnectedToOrchestrator;
            NoFolderOrganizationUnitHeadersException = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.NoFolderOrganizationUnitHeadersException;
            LogOrchestratorNotSupportedException = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.LogOrchestratorNotSupportedException;
        }

        public string AttachDocumentSkipped { get; }
        public string RobotNotConnectedToOrchestrator { get; }
        public string NoFolderOrganizationUnitHeadersException { get; }
        public string LogOrchestratorNotSupportedException { get; }
    }
}
