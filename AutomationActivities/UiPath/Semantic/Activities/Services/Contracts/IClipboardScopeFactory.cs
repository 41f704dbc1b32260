/*
 * Declares a factory for disposable clipboard scopes, each of which accepts ClipboardData through
 * SetData.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IClipboardScope : IDisposable
{
    void SetData(ClipboardData data);
}

internal interface IClipboardScopeFactory
{
    IClipboardScope CreateScope();
}
