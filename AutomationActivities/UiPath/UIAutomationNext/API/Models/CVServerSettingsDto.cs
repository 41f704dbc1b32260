/*
 * Immutable record holding a computer-vision server address and API key; both are init-only.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models
{
    public record CVServerSettingsDto
    {
        public string Server { get; init; }
        public string ApiKey { get; init; }
    }
}
