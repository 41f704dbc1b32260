/*
 * Builds one extractor instance per supported framework type when it is constructed, and hands it
 * out by framework type or by server pattern key. Lookups return null when no extractor is
 * registered, and the pattern-key overload first translates the key into a framework type. Every
 * instance is shared by all callers of this service, so any state an extractor keeps lives as long
 * as the service does.
 */
using System;
using System.Collections.Generic;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Frameworks.SAP.Services;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services
{
    class DOMExtractorFrameworkService : IDOMExtractorFrameworkService
    {
        /// <summary>
        /// Filled only in the constructor and never changed afterwards, so lookups only read it.
        /// </summary>
        private readonly Dictionary<DOMFrameworkType, IDOMExtractorFramework> _frameworkMapping = new();

        public DOMExtractorFrameworkService(
            IDriverService driverService,
            IServerConfigurationService configurationService,
            ISemaJsRunnerService semaJsRunnerService,
            ITaggedLoggerFactory loggerFactory)
        {
            // Dictionary.Add throws on a duplicate key, so each framework type can be registered
            // only once.
            _frameworkMapping.Add(DOMFrameworkType.SAP, new DOMExtractorSAPFramework(driverService, configurationService, loggerFactory));
            _frameworkMapping.Add(DOMFrameworkType.Workday, new DOMExtractorWorkdayFramework());
            _frameworkMapping.Add(DOMFrameworkType.Coupa, new DOMExtractorCoupaFramework(driverService));
            _frameworkMapping.Add(DOMFrameworkType.Concur, new DOMExtractorConcurFramework());
            _frameworkMapping.Add(DOMFrameworkType.NetSuite, new DOMExtractorNetSuiteFramework(driverService, semaJsRunnerService));
            _frameworkMapping.Add(DOMFrameworkType.BambooHr, new DOMExtractorBambooHrFramework(driverService));
            _frameworkMapping.Add(DOMFrameworkType.DynamicsFinance, new DOMExtractorDynamicsFinanceFramework(driverService));
            _frameworkMapping.Add(DOMFrameworkType.Sharepoint, new DOMExtractorSharepointFramework());
            _frameworkMapping.Add(DOMFrameworkType.Jira, new DOMExtractorJiraFramework());
            _frameworkMapping.Add(DOMFrameworkType.SalesForce, new DOMExtractorSalesForceFramework());
        }

        public IDOMExtractorFramework GetExtractorService(DOMFrameworkType frameworkType)
        {
            // Unregistered types, including DOMFrameworkType.None, yield null rather than an
            // exception.
            return _frameworkMapping.TryGetValue(frameworkType, out IDOMExtractorFramework framework) ? framework : null;
        }

        public IDOMExtractorFramework GetExtractorService(ServerConfigurationPatternsKey patternsKey)
        {
            // None and GenericPatterns both map to DOMFrameworkType.None, which has no entry, so
            // they return null. Any key not listed throws ArgumentOutOfRangeException. SAP, Coupa
            // and DynamicsFinance have no pattern key in this switch, so in this class they are
            // reachable only through the DOMFrameworkType overload.
            DOMFrameworkType frameworkType = patternsKey switch
            {
                ServerConfigurationPatternsKey.None => DOMFrameworkType.None,
                ServerConfigurationPatternsKey.BambooHrPatterns => DOMFrameworkType.BambooHr,
                ServerConfigurationPatternsKey.ConcurPatterns => DOMFrameworkType.Concur,
                ServerConfigurationPatternsKey.NetSuitePatterns => DOMFrameworkType.NetSuite,
                ServerConfigurationPatternsKey.GenericPatterns => DOMFrameworkType.None,
                ServerConfigurationPatternsKey.SalesForcePatterns => DOMFrameworkType.SalesForce,
                ServerConfigurationPatternsKey.SharepointPatterns => DOMFrameworkType.Sharepoint,
                ServerConfigurationPatternsKey.WorkdayPatterns => DOMFrameworkType.Workday,
                ServerConfigurationPatternsKey.JiraPatterns => DOMFrameworkType.Jira,
                _ => throw new ArgumentOutOfRangeException(nameof(patternsKey), patternsKey, $"No DOMExtractorFramework for PatternsKey {patternsKey}")
            };

            return _frameworkMapping.TryGetValue(frameworkType, out IDOMExtractorFramework framework) ? framework : null;
        }
    }
}
