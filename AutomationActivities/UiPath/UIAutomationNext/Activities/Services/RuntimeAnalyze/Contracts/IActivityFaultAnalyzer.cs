using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used by activities that need to analyze and generate specific errors for failures
    /// </summary>
    internal interface IActivityFaultAnalyzer
    {
        /// <summary>
        /// Called when a target is found unsuccessfully, and the target find analysis needs to be done.
        /// </summary>
        Task<AnalysisResult> CollectData(ActivityRuntimeTargetContext context, bool collectImages, CollectDataSettings settings, CancellationToken token);

        /// <summary>
        /// Called when a target is found unsuccessfully, and we want to generate alternative targets for that target to collect data about them as well.
        /// </summary>
        Task<AnalysisResult> CollectAlternativeTargetsData(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, CollectDataSettings settings, CancellationToken token);

        /// <summary>
        /// Builds the exception from a finished analysis, so CollectData has to run first to
        /// produce the result passed in here.
        /// </summary>
        UiAutomationException GenerateException(AnalysisResult result, RecoveryInfo recoveryInfo, CancellationToken token);
    }

}
