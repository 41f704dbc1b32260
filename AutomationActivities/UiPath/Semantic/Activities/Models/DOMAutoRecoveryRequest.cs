/*
 * Bundles the inputs for a DOM auto-recovery attempt: the target node, browser type, elements
 * still to match, a debugger scope and a recovery cache.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record DOMAutoRecoveryRequest
    {
        public IUiNodeX TargetNode { get; init; }
        public NBrowserType BrowserType { get; init; }
        public IReadOnlyList<SchemaMatchingElement> RemainingElements { get; init; }
        public IBrowserDebuggerScope DebuggerScope { get; init; }
        /// <summary>
        /// Unlike the other members this has a setter, so a cache can be attached after the record
        /// is built.
        /// </summary>
        public DOMRecoveryCache RecoveryCache { get; set; }
    }
}
