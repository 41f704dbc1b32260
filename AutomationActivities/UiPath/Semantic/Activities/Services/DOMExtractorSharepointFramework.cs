/*
 * Declares a Sharepoint framework handler that carries metadata through its attribute: no
 * extractor features, tied to the Sharepoint pattern key. Its IDOMExtractorFramework methods,
 * element update and table extraction, throw InvalidOperationException instead of doing work. Its
 * IDOMElementValidation field-state query throws NotImplementedException, so any caller of these
 * methods has to be ready for an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Helpers;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services
{
    [FrameworkProperties(Features = DOMExtractorFrameworkFeatures.None, PatternKey = ServerConfigurationPatternsKey.SharepointPatterns)]
    internal class DOMExtractorSharepointFramework : IDOMExtractorFramework, IDOMElementValidation
    {
        public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
        {
            throw new InvalidOperationException();
        }

        public Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
        {
            throw new InvalidOperationException();
        }

        public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }
    }
}
