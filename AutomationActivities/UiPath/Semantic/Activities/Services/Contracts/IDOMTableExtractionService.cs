/*
 * Declares asynchronous, cancellable table collection for a DOMCache by computer vision.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMTableExtractionService
{
    Task CollectTablesByCVAsync(DOMCache cache, CancellationToken token);
}
