using UiPath.Semantic.Activities.Collection;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

/// <summary>
/// api for using the execution engine
/// </summary>
internal interface IExecutionContext
{
    /// <summary>
    /// This is the shared context that strategies and transitions read from; TargetNode and
    /// SemanticTargetValue are the only members that can be set.
    /// </summary>
    IServiceResolver ServiceResolver { get; }

    bool IsBrowser { get; }
    NBrowserType BrowserType { get; }
    IUiNodeX TargetApp { get; }

    /// <summary>
    /// the user selected target node (from UiPortal)
    /// </summary>
    IUiNodeX TargetNode { get; set; }
    /// <summary>
    /// the corresponding end node (the input that can receive text, or the checkbox)
    /// </summary>
    IUiNodeX LabelNode { get; }

    InputMethod InputMethod { get; }
    SchemaMatchingElement Matching { get; }
    SetValueOptions Options { get; }

    IExecutionCallback Callback { get; }

    ITypedBagContainer TypedBag { get; }
    SchemaMatching SchemaMatching { get; }

    IBrowserDebuggerScope DebuggerScope { get; }
    /// <summary>
    /// Strategies can set this, so it can change during one execution.
    /// </summary>
    string SemanticTargetValue { get; set; }

    /// <summary>
    /// The detection data object of the detected element based on DetectionType defined in UISemantics
    /// </summary>
    /// <typeparam name="T">Must implement the IDetectionData interface</typeparam>
    /// <returns>
    /// The DetectionData object container stored in the context
    /// </returns>
    T GetDetectionData<T>() where T : class, IDetectionData;
}
