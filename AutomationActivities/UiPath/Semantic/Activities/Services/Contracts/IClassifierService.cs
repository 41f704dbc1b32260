/*
 * Declares asynchronous, cancellable classification of IndicateElementData into a
 * ClassifierSourceType.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IClassifierService
{
    Task<ClassifierSourceType> GetCvBasedSourceTypeAsync(IndicateElementData data, CancellationToken token);
}
