/*
 * Declares two message payloads, each bound to a request type string: one carries a selector tag
 * DTO and the other a tag identifier.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

[RequestType("updateSelectorTag.event")]
internal record UpdateSelectorTagEvent(SelectorTagDto Tag);
[RequestType("updateCurrentSelectedTag.event")]
internal record UpdateCurrentSelectedTagEvent(string Identifier);
