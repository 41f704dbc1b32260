/*
 * Reports whether an element is in an SAP subsystem, and its web automation framework.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISAPElementInfo
    {
        bool IsSapSubsystem { get; }
        DriverWebFramework WebAutomationFramework { get; }
    }
}
