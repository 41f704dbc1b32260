/*
 * Web selection service contract extended with a way to preset edit elements and to reapply them
 * whenever selection options are updated.
 */
using System.Collections.Generic;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.ClientServices
{
    internal interface IClientSelectionService : IWebSelectionService
    {
        void SetEditElements(IEnumerable<IElementInfo> elements);

        void UpdateSelectionOptions(ISelectionOptions options);
    }
}
