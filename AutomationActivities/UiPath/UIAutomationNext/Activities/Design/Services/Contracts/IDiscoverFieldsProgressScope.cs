using System;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This service provides scenarios for providing feedback for discover fields action.
/// </summary>
internal interface IDiscoverFieldsProgressScope : IAsyncDisposable
{
    /// <summary>
    /// Attach the scope to the node whose fields are being discovered; disposing the scope
    /// asynchronously ends the feedback.
    /// </summary>
    Task AttachAsync(IUiNodeX nodeX);
}

internal interface IDiscoverFieldsProgressScopeFactory
{
    /// <summary>
    /// Each call gives a new scope, which the caller disposes.
    /// </summary>
    IDiscoverFieldsProgressScope Create();
}
