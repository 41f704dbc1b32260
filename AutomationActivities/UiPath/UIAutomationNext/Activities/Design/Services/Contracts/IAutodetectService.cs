/*
 * Declares interaction-mode autodetection: a dialog returning a bool, a result display, and an
 * async detector that reads a ModelItem and returns an NChildInteractionMode. The CursorType enum
 * has one member, ImageSelection, which is therefore its zero default.
 */
using System.Activities.Presentation.Model;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    enum CursorType
    {
        ImageSelection
    }

    internal interface IAutodetectService : IService
    {
        bool ShowInputMethodAutodetectionDialog();

        void ShowInputMethodAutodetectionResult(NChildInteractionMode mode);

        Task<NChildInteractionMode> GetTypeIntoInteractionModeAsync(ModelItem modelItem, CancellationToken token);
    }
}
