/*
 * Diagnoses a failed find on an SAP GUI target by checking whether SAP GUI scripting is available
 * on the SAP window. AnalyzeAsync goes on only when the strategy is enabled, the activity failed
 * with a find error, no recovered node exists and a target is set. It takes the first selector
 * that carries an sap tag, cuts it down to the tags before that sap tag, finds the window with no
 * wait and reads its scripting status. Any status other than Available becomes a
 * SapConfigurationDetection holding the status's detailed message, which
 * GenerateExceptionFromDetection turns into a SapGuiScriptingException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis
{
    [Guid("5FC31820-DACA-4E51-98C1-03A281F28F50")]
    internal class SapGuiScriptingConfiguration : IFaultAnalyzer
    {
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly ISelectorService _selectorService;
        private readonly IRuntimeAnalyzerConfigService _configService;
        private readonly ITaggedLogger _logger;

        public SapGuiScriptingConfiguration(
            IRuntimeAnalyzerConfigService configService,
            IDriverAsyncService driverAsyncService,
            ISelectorService selectorService,
            ITaggedLoggerFactory loggerFactory)
        {
            _configService = configService;
            _driverAsyncService = driverAsyncService;
            _selectorService = selectorService;
            _logger = loggerFactory.Create<SapGuiScriptingConfiguration>();
        }

        public async Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
        {
            _logger.Debug?.Write("Analyzing for SapGuiScriptingConfiguration");

            var aiConfiguration = await _configService.GetAIRobotConfig();
            var config = aiConfiguration.GetStrategyConfig<SapGuiScriptingConfigurationConfig>();
            if (!config.Enabled)
            {
                return null;
            }

            // Only failures whose exact type is NodeNotFoundException or RuntimeFindException are
            // analyzed; no exception or any other type returns null.
            if (runtimeData.ActivityException == null || !IsFindException(runtimeData.ActivityException.GetType()))
            {
                return null;
            }

            // A recovered target node means the target was reached after all, so there is nothing
            // to diagnose.
            if (runtimeData.TargetInfo?.RecoveredTargetNode != null)
            {
                return null;
            }

            var target = runtimeData.TargetInfo?.Target;
            if (target == null)
            {
                return null;
            }

            // Selectors of the target and its anchors are taken in order, full before fuzzy per
            // target. The first one with an sap tag is cut to its non-sap prefix and rendered as
            // text, and the result is null when none qualifies.
            string anySapWindowSelector = target.GetTargetAndAnchors()
                .SelectMany(GetValidSelectors)
                .Where(s => s.Tags.Any(t => t.Tag == "sap"))
                .Select(GetNonSapSelector)
                .Select(s => s.AsText)
                .FirstOrDefault();

            _logger.Debug?.Write("anySapWindowSelector: " + anySapWindowSelector);

            if (string.IsNullOrEmpty(anySapWindowSelector))
            {
                return null;
            }

            // no need to wait for the app to be found
            var request = new FindBySelectorRequest { Selector = anySapWindowSelector, Timeout = 0 };
            var anySapWindow = await _driverAsyncService.FindNodeAsync(request, token);

            // A missing window or a cancelled token ends the analysis without a detection.
            if (anySapWindow == null || token.IsCancellationRequested)
            {
                return null;
            }

            var status = await _driverAsyncService.GetAttributeAsync<SapScriptingStatus>(anySapWindow, UiNodeAttribute.SapScriptingStatus);
            // Available means scripting works on that window, so no detection is reported.
            if (status == SapScriptingStatus.Available)
            {
                return null;
            }

            _logger.Debug?.Write("Detection");
            return new AnalysisInformation(this) {
                Detections = new List<DetectionBase> {
                    new SapConfigurationDetection() {
                        ErrorMessage = status.GetDetailedErrorMessage()
                    }
                }};
        }

        public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detections, System.Exception initialException, CancellationToken token)
        {
            // Only the first SapConfigurationDetection is used; when there is none, or its message
            // is null, no exception is produced.
            var errorMessage = detections.OfType<SapConfigurationDetection>().FirstOrDefault()?.ErrorMessage;
            return errorMessage != null ? new SapGuiScriptingException(errorMessage, initialException) : null;
        }

        /// <summary>
        /// Copies tags up to, but not including, the first sap tag and ignores everything after it.
        /// For example, tags A, sap, B give a selector with only A, and a leading sap tag gives one
        /// with no tags.
        /// </summary>
        private static SelectorModel GetNonSapSelector(SelectorModel selectorModel)
        {
            var tags = new List<SelectorTagModel>();
            foreach (var tag in selectorModel.Tags)
            {
                if (tag.Tag == "sap")
                {
                    break;
                }

                tags.Add(tag);
            }

            return new SelectorModel(tags);
        }

        /// <summary>
        /// Yields nothing for targets that are not TargetType.Full. Otherwise it yields the full
        /// selector and then the fuzzy one, each only when that search step is valid and the
        /// selector text can be created.
        /// </summary>
        private IEnumerable<SelectorModel> GetValidSelectors(ITarget target)
        {
            if (target.TargetType != TargetType.Full)
            {
                yield break;
            }

            if (target.IsValid(TargetSearchSteps.Full) && _selectorService.TryCreate(target.FullSelector, out var full))
            {
                yield return full;
            }
            if (target.IsValid(TargetSearchSteps.Fuzzy) && _selectorService.TryCreate(target.FuzzySelector, out var fuzzy))
            {
                yield return fuzzy;
            }
        }

        /// <summary>
        /// Exact type match, so derived exception types do not count as find errors.
        /// </summary>
        private static bool IsFindException(System.Type type)
        {
            return type == typeof(NodeNotFoundException) || type == typeof(RuntimeFindException);
        }
    }
}
