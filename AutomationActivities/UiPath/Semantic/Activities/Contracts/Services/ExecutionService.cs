/*
 * Clicks and sets values on elements of a previously extracted DOM, and captures a base64
 * screenshot of a UI node. Both element actions find their target by numeric id through
 * GetDOMElement, which searches the schema's elements first and then its raw elements. A click is
 * sent straight to the action service. Setting a value is wrapped in a one-element schema matching
 * request for the schema execution service. Each action opens its own browser debugger scope and
 * disposes it when the call returns.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Contracts.Services
{
    internal class ExecutionService : IExecutionService
    {
        private readonly IExecuteSchemaWithDriverService _executeSchemaService;
        private readonly IExecutionActionService _executionActionService;
        private readonly IBrowserDebuggerScopeFactory _browserDebuggerScopeFactory;

        private readonly IDriverService _driverService;

        private readonly IScreenshotService _screenshotService;

        public ExecutionService(IExecuteSchemaWithDriverService executeSchemaService,IExecutionActionService executionActionService,IBrowserDebuggerScopeFactory browserDebuggerScopeFactory,IDriverService driverService,IScreenshotService screenshotService)
        {
            this._executeSchemaService = executeSchemaService;
            this._executionActionService = executionActionService;
            this._browserDebuggerScopeFactory = browserDebuggerScopeFactory;
            _driverService = driverService;
            _screenshotService = screenshotService;
        }

        /// <summary>
        /// With default options the input method depends only on whether the debugger scope
        /// attaches.
        /// </summary>
        public Task ClickAsync(DOM dom,int elementId,CancellationToken token) => ClickAsync(dom,elementId,default,token);

        public async Task ClickAsync(DOM dom,int elementId,ClickOptions? options,CancellationToken token)
        {
            // A direct cast, so a RawDOM that is not a Schema throws InvalidCastException here.
            var schema = (Schema)dom.RawDOM;
            var element = GetDOMElement(dom,elementId);

            // Only elements backed by a DOMRawUiNodeElement carry a node that can receive the
            // click.
            var node = (element.RawElement as DOMRawUiNodeElement)?.Node;
            if(node is null)
                throw new InvalidOperationException($"Invalid element id {elementId}. NO underlying node");

            // The scope stays alive until the click below has completed, because it is disposed at
            // the end of the method.
            using var scope = _browserDebuggerScopeFactory.CreateScope();

            await scope.AttachAsync(schema.Node,token);

            // Debugger input is used when the scope attached to the app node; otherwise input
            // falls back to synthetic.
            var method = scope.IsAttached ? InputMethod.Debugger : InputMethod.Synthetic;

            // An explicit InputMethod in the options overrides that choice, even when the debugger
            // did attach.
            if(options?.InputMethod is not null)
                method = options.InputMethod.Value.ToInputMethod();

            await _executionActionService.ClickAsync(node,method,token);
        }

        public Task SetValueAsync(DOM dom,int elementId,string value,CancellationToken token) => SetValueAsync(dom,elementId,value,default,token);

        /// <summary>
        /// The value travels as a manual source schema holding one key-value element, mapped onto
        /// the target element, so the schema executor fills it the same way as any matched schema.
        /// </summary>
        public async Task SetValueAsync(DOM dom,int elementId,string value,SetValueOptions? options,CancellationToken token)
        {
            var schema = (Schema)dom.RawDOM;
            var domElement = GetDOMElement(dom,elementId);

            using var scope = _browserDebuggerScopeFactory.CreateScope();

            await scope.AttachAsync(schema.Node,token);

            // The same browser type goes into both the request and the source schema's indicate
            // data.
            var browserType = _driverService.GetBrowserType(schema.Node);

            //the element will target the entire schema of a browser app.
            //for execution, we need it to be the element itself
            domElement = domElement.Clone();

            // The cloned element's identifier is the key, pairing the value with that element.
            var sourceElement = SchemaElement.KeyValue(domElement.GetIdentifier(),value);
            

            // The attached scope is passed along so execution can reuse the debugger connection.
            var req = new ExecuteSchemaRequest()
            {
                TargetApp = schema.Node,
                BrowserType = browserType,
                DebuggerScope = scope,
                Callback = ExecutionCallbackNoImpl.Instance,
                Options = options,
                SchemaMatching = new SchemaMatching()
                {
                    SourceSchema = new Schema(DetectionType.Manual,new[]
                    {
                        sourceElement
                    })
                    {
                        IndicateElementData = new()
                        {
                            Node = schema.Node,
                            BrowserType = browserType,
                        },
                    },
                    TargetSchema = schema,
                    Mappings = new[]
                    {
                        new SchemaMatchingElement()
                        {
                            // The mapping targets the clone rather than the element from the DOM.
                            SourceElement = sourceElement,
                            TargetElement = domElement,
                        },
                    },
                    Origin = SchemaMatchingOrigin.None,
                },
            };

            // Awaited inside the using scope, so the debugger stays attached for the whole
            // execution.
            await _executeSchemaService.ExecuteAsync(req,token);
        }

        /// <summary>
        /// Returns null when the screenshot service returns no result.
        /// </summary>
        public async Task<string?> GetScreenshotAsync(IUiNodeX node,CancellationToken token)
        {
            var browserType = _driverService.GetBrowserType(node);

            var request = new TakeScreenshotRequest()
            {
                Node = node,
                IsBrowser = browserType != NBrowserType.None,
                EnableScreenshotDefinitions = false,
            };

            // The result is disposed once the image has been converted to base64.
            using var result = await _screenshotService.TakeScreenshotAsync(request);

            return result?.Image.ToBase64();
        }

        /// <summary>
        /// Looks an element up by raw id and throws when no match exists. A null or non-Schema
        /// RawDOM leads to the same exception.
        /// </summary>
        private static ISchemaElement GetDOMElement(DOM dom,int elementId)
        {
            static bool IsRightElement(ISchemaElement e,int id)
            {
                if(e.RawElement is not DOMRawUiNodeElement domElement)
                    return false;

                return domElement.Id == id;
            }

            var schema = dom.RawDOM as Schema;

            // When several elements share the id, the first one found is used.
            var elementEntry = schema?.GetElements()
                .FirstOrDefault(e => IsRightElement(e,elementId));

            //rendered as a table
            if(elementEntry is null)
            {
                var rawElement = schema?.RawElements
                    .OfType<DOMRawUiNodeElement>()
                    .FirstOrDefault(e => e.Id == elementId);

                if(rawElement is not null)
                {
                    // The element name comes from the anchor text, then Text, then Value, then an
                    // empty string; for example, no anchor, null Text and Value "42" gives "42".
                    elementEntry = new SchemaElement(rawElement.Anchor?.TextAnchor ?? (rawElement.Text ?? rawElement.Value ?? string.Empty))
                    {
                        RawElement = rawElement,
                    };
                }
            }

            if(elementEntry is null)
                throw new InvalidOperationException($"Invalid element id {elementId}. Not found in schema");

            return elementEntry;
        }
    }
}
