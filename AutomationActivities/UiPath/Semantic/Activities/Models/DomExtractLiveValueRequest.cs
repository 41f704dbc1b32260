/*
 * Init-only record bundling the inputs for reading a schema element's live value from the browser
 * DOM. This includes whether field state is extracted too and which recovery cache to use.
 */
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record DomExtractLiveValueRequest
    {
        public NBrowserType BrowserType { get; init; }

        public IBrowserDebuggerScope DebuggerScope { get; init; }

        public ISchemaElement Element { get; init; }

        public bool ExtractFieldState { get; init; }

        public DOMRecoveryCache RecoveryCache { get; init; }
    }
}
