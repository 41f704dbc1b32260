/*
 * Contract rendering semantic elements, dialog candidates or list candidates as strings. The
 * queryable forms return a DOMStringifyResponse typed to the candidate kind.
 */
using System.Collections.Generic;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IStringifyService
{
    string GenerateDom(IReadOnlyCollection<ISemanticElement> elements);

    /// <summary>
    /// Takes the full element set and a separate candidate set.
    /// </summary>
    DOMStringifyResponse<ISemanticElement> GenerateQueryableDom(IReadOnlyCollection<ISemanticElement> elements, IReadOnlyCollection<ISemanticElement> candidates);

    DOMStringifyResponse<string> GenerateQueryableDialog(IReadOnlyCollection<string> candidates);
    
    DOMStringifyResponse<string> GenerateQueryableList(IReadOnlyCollection<string> candidates, SemanticServiceElementType elementType);
}
