/*
 * Fault analyzer that reports a detection when the failing activity's target application window is
 * minimized. AnalyzeAsync returns null in three cases: the strategy is disabled, there is no
 * application node, or the driver reports the node as not minimized. Otherwise it returns a result
 * holding exactly one detection. This analyzer never builds its own exception, because
 * GenerateExceptionFromDetection always returns null.
 */
using System;
using System.Collections.Generic;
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
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis
{
    [Guid("597ABABC-58F5-4C42-95B6-B6D8F5DEB696")]
    internal class ApplicationIsMinimized : IFaultAnalyzer
    {
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IRuntimeAnalyzerConfigService _configService;

        private readonly ITaggedLogger _logger;

        public ApplicationIsMinimized(
            IRuntimeAnalyzerConfigService configService,
            IDriverAsyncService driverAsyncService,
            ITaggedLoggerFactory loggerFactory)
        {
            _configService = configService;
            _driverAsyncService = driverAsyncService;
            _logger = loggerFactory.Create<ApplicationIsMinimized>();
        }

        public async Task<AnalysisInformation> AnalyzeAsync(
            ActivityRuntimeTargetContext runtimeData,
            CollectDataSettings settings,
            CancellationToken token)
        {
            _logger.Debug?.Write("Analyzing for ApplicationIsMinimized");
            // The strategy config is looked up on every call rather than kept in a field.
            var strategyConfig = (await _configService.GetAIRobotConfig()).GetStrategyConfig<ApplicationIsMinimizedConfig>();

            if (strategyConfig.Enabled is false)
            {
                return null;
            }

            // The driver query needs an application node, so without one the analysis yields no
            // result instead of a guess.
            if (runtimeData.TargetAppNode is null)
            {
                _logger.Debug?.Write("Target app node is null");
                return null;
            }

            var isMinimized = await _driverAsyncService.IsMinimizedAsync(runtimeData.TargetAppNode);
            _logger.Debug?.Write($"IsMinimized: {isMinimized}");
            if (!isMinimized)
            {
                return null;
            }

            // The result points back to this analyzer, and its single detection carries no data,
            // so its presence alone marks the fault.
            return new AnalysisInformation(this)
            {
                Detections = [
                    new ApplicationIsMinimizedDetection()
                    ]
            };
        }

        /// <summary>
        /// The detections, initialException and token arguments are all ignored.
        /// </summary>
        public UiAutomationException GenerateExceptionFromDetection(
            IEnumerable<DetectionBase> detections,
            Exception initialException,
            CancellationToken token)
        {
            // Do nothing. Let the activity handle the exception
            return null;
        }
    }
}
