/*
 * A project code file that exposes its path and its full source text in addition to RelativePath.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.CodedWorkflowsV1)]
    public interface ICodeSourceFileModel : IFileModel
    {
        string FilePath { get; }

        string SourceCode { get; }
    }
}
