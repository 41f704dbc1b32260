/*
 * Summary of the dependencies seen by the object browser and of whether the local source holds
 * objects.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV11)]
    public interface IObjectBrowserSummary
    {
        IReadOnlyCollection<IDependency> ClientDependencies { get; }

        /// <summary>
        /// Both settable lists below need feature level V18, unlike the read-only members around
        /// them.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV18)]
        IReadOnlyCollection<IDependency> RegisteredObjectBrowserDependencies { get; set; }

        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV18)]
        IReadOnlyCollection<string> LibraryPaths { get; set; }
        bool HasObjectsInLocalSource { get; }
    }
}
