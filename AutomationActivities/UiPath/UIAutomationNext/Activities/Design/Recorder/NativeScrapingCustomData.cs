/*
 * Marker implementation of ISelectionCustomData that carries no data of its own.
 */
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class NativeScrapingCustomData : ISelectionCustomData
    {
    }
}
