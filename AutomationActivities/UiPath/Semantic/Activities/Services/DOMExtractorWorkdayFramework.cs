/*
 * Declares a Workday framework handler that works only through its attribute metadata: no
 * extractor features, the Workday pattern key, and WorkdayFrameworkInfo as the framework info
 * type. Its element update and table extraction throw InvalidOperationException, and its
 * field-state query throws NotImplementedException, so callers of these methods get an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    [FrameworkProperties(Features = DOMExtractorFrameworkFeatures.None, PatternKey = ServerConfigurationPatternsKey.WorkdayPatterns, FrameworkInfoType = typeof(WorkdayFrameworkInfo))]
    internal class DOMExtractorWorkdayFramework : IDOMExtractorFramework, IDOMElementValidation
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
