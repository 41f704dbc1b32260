using System.Diagnostics.CodeAnalysis;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticServerLocatorService
{
    /// <summary>
    /// Takes no cancellation token, so a caller cannot abort the address lookup.
    /// </summary>
    Task<string> GetServerURLAsync();
    void EnableIntegratedMode();
}
