/*
 * Message sent under the "openAdvancedEditor.event" request type, naming a selector by identifier
 * together with its selector type.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.UIEvents;

[RequestType("openAdvancedEditor.event")]
internal record OpenAdvancedEditorEvent(
    string Identifier,
    SelectorType SelectorType);
