/*
 * UiAutomationException subtype for semantic execution errors; its only constructor is internal,
 * so only this assembly can create it.
 */
using System;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.Semantic.Activities.Exceptions;

[Serializable]
public class SemanticExecutionException: UiAutomationException
{
    internal SemanticExecutionException(string message) : base(message){}
}
