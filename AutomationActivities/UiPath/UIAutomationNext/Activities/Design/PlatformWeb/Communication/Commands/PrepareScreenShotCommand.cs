/*
 * Empty command that carries no data; its RequestType attribute alone supplies the message type
 * when sent.
 */
using System.Text.Json.Serialization;

using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("prepareScreenShot.command")]
internal class PrepareScreenShotCommand;
