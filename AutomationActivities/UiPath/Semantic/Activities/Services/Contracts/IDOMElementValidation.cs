/*
 * Declares asynchronous, cancellable computation of a FieldState sequence from raw UI node
 * elements; IDOMExtractorFramework extends this contract.
 */
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMElementValidation
{
    Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, 
                                                     CancellationToken cancellationToken);
}
