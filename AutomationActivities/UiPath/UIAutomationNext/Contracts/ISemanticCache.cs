using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Keeps all the elements, and the interactive and text elements as lists of their own;
/// ErrorMessage reports an analysis that failed.
/// </summary>
internal interface ISemanticCache
{
    string ErrorMessage { get; }
    Schema Schema { get; }
    IReadOnlyCollection<ISemanticElement> Elements { get; }
    IReadOnlyCollection<ISemanticInteractiveElement> InputElements { get; }
    IReadOnlyCollection<ISemanticTextElement> TextElements { get; }
}
