using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

/// <summary>
/// Starts the selection screen in the web view: its texts, the variables a selector may use, where
/// the helper is shown and what the screen shows.
/// </summary>
[RequestType("start.command")]
internal class StartSelectionCommand
{
    public StartSelectionCommand(IDictionary<string, string> localization, IEnumerable<VariableInfo> variables)
    {
        Localization = localization;
        Variables = variables?.ToDto().ToArray();
    }

    public IDictionary<string, string> Localization { get; }

    public VariableDto[] Variables { get; }

    public WebSelectionHelperHost HelperHost { get; set; }

    public SelectionScreenType SelectionType { get; set; }

    public bool IsNewExperienceBannerVisible { get; set; }
}
