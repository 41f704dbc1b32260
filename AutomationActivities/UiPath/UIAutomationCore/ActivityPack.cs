/*
 * Names the three activity packs as an internal enum.
 */
namespace UiPath.UIAutomationCore
{
    internal enum ActivityPack
    {
        UIAutomationClassic,
        UIAutomationNext,
        ComputerVision
    }
}
