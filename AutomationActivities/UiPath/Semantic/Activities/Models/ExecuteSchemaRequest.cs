/*
 * Bundles what one schema execution needs: the indicated target, the schema matching, the target
 * app and image area, browser and debugger details, a callback, set-value options and validation
 * options. Each instance gets its own ExecutionId, created with the object and never reassigned.
 */
using System;
using System.Drawing;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal class ExecuteSchemaRequest
    {
        public Guid ExecutionId { get; } = Guid.NewGuid();

        public IndicateElementData IndicateTargetData { get; set; }

        public SchemaMatching SchemaMatching { get; set; }

        public IUiNodeX TargetApp { get; set; }

        public Rectangle ImageArea { get; set; }

        public NBrowserType BrowserType { get; set; }

        /// <summary>
        /// True for any browser type except None.
        /// </summary>
        public bool IsBrowser => BrowserType != NBrowserType.None;

        public IBrowserDebuggerScope DebuggerScope { get; set; }

        /// <summary>
        /// False when DebuggerScope is null or not attached.
        /// </summary>
        public bool IsDebuggerSupported => DebuggerScope?.IsAttached ?? false;

        public UiPath.Semantic.Activities.Execution.Engine.Contracts.IExecutionCallback Callback { get; set; }

        public SetValueOptions Options { get; set; }

        /// <summary>
        /// Defaults to true, so callers must set it to false to turn it off.
        /// </summary>
        public bool EnsureAltKeyReleased { get; set; } = true;

        public ExecutionValidationOptions ValidationOptions { get; set; }
    }
}
