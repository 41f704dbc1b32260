using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// No execution strategy handles the target's element type.
/// </summary>
[Serializable]
public class SemanticExecutionStrategyNotImplementedException : SemaException
{
    public SemanticExecutionStrategyNotImplementedException() : base("No execution strategy handles this element type.") { }

    public UIElementType ElementType { get; set; }

    /// <summary>
    /// Replaces the base text, and ElementType is read each time, so set it before Message is read.
    /// </summary>
    public override string Message => $"No execution strategy handles the element type {ElementType}.";
}
