/*
 * Declares a record carrying one SelectorStrategy value, marked with the "changeUIFramework.event"
 * request type.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

[RequestType("changeUIFramework.event")]
internal record ChangeUIFrameworkEvent(SelectorStrategy Strategy);
