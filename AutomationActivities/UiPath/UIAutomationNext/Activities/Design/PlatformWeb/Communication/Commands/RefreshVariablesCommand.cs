using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

/// <summary>
/// The variables a selector may use, sent again after the web editor added or changed one.
/// </summary>
[RequestType("refreshVariables.command")]
internal record RefreshVariablesCommand
{
    public static RefreshVariablesCommand From(IEnumerable<VariableInfo> variables) => new() { Variables = variables?.ToDto().ToArray() };

    public VariableDto[] Variables { get; init; }
}
