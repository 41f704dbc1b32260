/*
 * Finds, inside an application's UI node, a descendant node to use as the screenshot area, driven
 * by per-application definitions fetched from server configuration on first use. Definitions are
 * kept in a dictionary keyed by lowercased application name. A lookup keeps only the definitions
 * whose attribute patterns match the node, then tries each definition's selectors in order. It
 * accepts the first descendant whose area, clipped to the application area, still meets the
 * minimum width/height. Telemetry is sent for the definition that matched, or for every candidate
 * when none did.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services
{
    internal class ApplicationScreenshotNodeProvider : IApplicationScreenshotNodeProvider
    {
        private readonly IDriverService _driverService;
        private readonly IServerConfigurationService _serverConfigurationService;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly ITaggedLogger _logger;

        /// <summary>
        /// Stays null until a load returns a non-empty set, so while it is null every lookup asks
        /// the server again.
        /// </summary>
        private Dictionary<string, AppScreenshotDefinition[]> _appScreenshotDefinitions;
        /// <summary>
        /// Minimum width/height passed to IsWHSmallerThan for both the application area and
        /// candidate nodes; the server value replaces it only when a load succeeds.
        /// </summary>
        private int _minWidthHeight = 50; 

        public ApplicationScreenshotNodeProvider(IDriverService driverService, IServerConfigurationService serverConfigurationService, ISemanticTelemetryService telemetryService, ITaggedLoggerFactory loggerFactory)
        {
            _driverService = driverService;
            _serverConfigurationService = serverConfigurationService;
            _telemetryService = telemetryService;
            _logger = loggerFactory.Create<ApplicationScreenshotNodeProvider>();
        }

        /// <summary>
        /// Only the first attribute-matching definition decides the answer, and logging is off for
        /// this check; no definitions for the app, or no attribute match, gives false.
        /// </summary>
        public async Task<bool> IsImageViewer(IUiNodeX appNode)
        {
            var definitions = await TryGetDefinitionsByAttributesAsync(appNode, enableLogs: false);

            return definitions?.FirstOrDefault()?.IsImageViewer ?? false;
        }

        /// <summary>
        /// Returns null when the app has no matching definitions, when its own area is under the
        /// minimum size, or when no selector of any candidate yields a large enough node.
        /// </summary>
        public async Task<IUiNodeX?> TryGetScreenshotNode(IUiNodeX appNode)
        {
            var definitions = await TryGetDefinitionsByAttributesAsync(appNode);

            if (definitions == null)
            {
                return null;
            }

            var appArea = _driverService.GetPosition(appNode, false, true);

            _logger.Info?.Write($"TryGetScreenshotNode ::: AppArea = {appArea}");

            if (appArea.IsWHSmallerThan(_minWidthHeight))
            {
                _logger.Info?.Write($"TryGetScreenshotNode ::: App = {definitions.FirstOrDefault()?.App} INVALID APP AREA");
                return null;
            }

            // Select is lazy, so FirstOrDefault stops at the first definition that yields a node;
            // later definitions are neither searched nor reported, and the telemetry call is not
            // awaited.
            var screenshotNode = definitions
                .Select(a =>
                {
                    // The null-forgiving Value relies on the size check above having rejected the
                    // app area first.
                    var n = GetSelectorMatch(appNode, appArea!.Value, a);
                    if (n is not null)                    
                    {
                        _telemetryService.SendAppScreenshotAsync(a, isMatched: true);
                    }

                    return n;
                })
                .FirstOrDefault(n => n is not null);

            // With no match, every candidate definition is reported as unmatched.
            if (screenshotNode is null)
            {
                definitions
                    .ForEach(a => _telemetryService.SendAppScreenshotAsync(a, isMatched: false));
            }

            return screenshotNode;
        }

        private async Task<IEnumerable<AppScreenshotDefinition>?> TryGetDefinitionsAsync(IUiNodeX appNode, bool enableLogs = true)
        {
            await EnsureDefinitionsAsync();

            if (_appScreenshotDefinitions is null)
            {
                return null;
            }

            var app = _driverService.GetAttribute<string>(appNode, UiNodeAttribute.Application);
            if (enableLogs)
            {
                _logger.Info?.Write($"GetDefinitions ::: App = {app}");
            }

            // Lowercasing matches the key normalization in ToDictionary, so the lookup ignores
            // case; a null Application attribute is looked up under the empty-string key.
            if (!_appScreenshotDefinitions.TryGetValue(app?.ToLowerInvariant() ?? string.Empty, out var definitions))
            {
                if (enableLogs)
                {
                    _logger.Info?.Write($"GetDefinitions ::: App = {app} NO DEFINITIONS");
                }

                return null;
            }
            if (enableLogs)
            {
                _logger.Info?.Write($"GetDefinitions ::: App = {app} Definitions loaded = {definitions!.Length}");
            }

            return definitions;
        }

        /// <summary>
        /// Never returns an empty sequence: zero attribute matches become null, so callers need
        /// only a null check.
        /// </summary>
        private async Task<IEnumerable<AppScreenshotDefinition>?> TryGetDefinitionsByAttributesAsync(IUiNodeX appNode, bool enableLogs = true)
        {
            var definitions = await TryGetDefinitionsAsync(appNode, enableLogs);

            if (definitions is null)
            {
                return null;
            }

            var definitionsByAttributes = definitions.Where(a => EnsureAttributesMatch(appNode, a)).ToArray();
            if (definitionsByAttributes.Length == 0)
            {
                if (enableLogs)
                {
                    _logger.Info?.Write($"GetDefinitionsByAttributes ::: App = {definitions.FirstOrDefault()?.App} NO MATCHES");
                }

                return null;
            }

            return definitionsByAttributes;
        }

        /// <summary>
        /// Every listed attribute must match, and case is ignored. "abc*" means starts with "abc",
        /// "*abc" means ends with it, and "*abc*" means both starts and ends with "abc". A
        /// definition with no attributes matches any node.
        /// </summary>
        private bool EnsureAttributesMatch(IUiNodeX appNode, AppScreenshotDefinition definition)
        {
            if (definition.Attributes.IsNullOrEmpty())
            {
                return true;
            }

            foreach (var definitionAttribute in definition.Attributes)
            {
                var attribute = _driverService.GetAttribute<string>(appNode, UiNodeAttribute.From(definitionAttribute.Name));

                // Blankness must agree. An expected blank value needs a blank actual value, and a
                // non-blank pattern fails on a blank attribute; two blanks match without further
                // checks.
                if (attribute.IsNullOrWhiteSpace() != definitionAttribute.Value.IsNullOrWhiteSpace())
                {
                    return false;
                }
                if (attribute.IsNullOrWhiteSpace())
                {
                    continue;
                }

                var endWithStar = definitionAttribute.Value.EndsWith(@"*");
                var startWithStar = definitionAttribute.Value.StartsWith(@"*");

                var value = definitionAttribute.Value;
                if (endWithStar)
                {
                    value = value.Substring(0, value.Length - 1);
                }
                // The length guard covers the pattern "*": after the trailing star is stripped the
                // value is empty, so no second Substring runs, and the empty prefix and suffix
                // match any non-blank attribute.
                if (startWithStar && value.Length > 0)
                {
                    value = value.Substring(1);
                }

                if (endWithStar && !attribute!.StartsWith(value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (startWithStar && !attribute!.EndsWith(value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (!endWithStar && !startWithStar && !attribute!.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        private IUiNodeX? GetSelectorMatch(IUiNodeX appNode, Rectangle appArea, AppScreenshotDefinition definition)
        {
            if (definition.Selectors.IsNullOrEmpty())
            {
                return null;
            }

            foreach (var selector in definition.Selectors)
            {
                _logger.Info?.Write(@$"GetSelectorMatch ::: FindFirstDescendant {selector}");

                // The third argument is 0 here, while the banner search in BrowserDebuggerScope
                // passes a 3000 ms timeout.
                var node = _driverService.FindFirstDescendant(appNode, selector, 0);
                if (node is null)
                {
                    _logger.Info?.Write($"GetSelectorMatch ::: FindFirstDescendant {selector} - IS NULL");
                    continue;
                }

                _logger.Info?.Write($"GetSelectorMatch ::: NODE FOUND");

                // The size is checked twice, on the raw node and after clipping to the app area.
                // For example, a node at (0,0,200,200) clipped to an app starting at (170,170)
                // leaves 30x30, which is rejected when the minimum is 50.
                var nodePos = _driverService.GetPosition(node, false, false);
                _logger.Info?.Write($"GetSelectorMatch ::: NODE POS = {nodePos}");

                if (nodePos.IsWHSmallerThan(_minWidthHeight))
                {
                    _logger.Info?.Write($"GetSelectorMatch ::: INVALID AREA");
                    continue;
                }

                // Rectangle is a struct and Intersect mutates the instance it is called on, so the
                // copy is clipped and then written back.
                var nodePosToUse = nodePos ?? Rectangle.Empty;
                nodePosToUse.Intersect(appArea);
                nodePos = nodePosToUse;

                _logger.Info?.Write($"GetSelectorMatch ::: NODE POS after intersect with AppArea {nodePos}");

                if (nodePos.IsWHSmallerThan(_minWidthHeight))
                {
                    _logger.Info?.Write($"GetSelectorMatch ::: INVALID AREA after intersect with AppArea {nodePos}");
                    continue;
                }

                _logger.Info?.Write($"GetSelectorMatch ::: POS OK");
                return node;
            }

            return null;
        }

        private async Task EnsureDefinitionsAsync()
        {
            if (_appScreenshotDefinitions is not null)
            {
                return;
            }

            await LoadFromServerAsync();
        }

        /// <summary>
        /// A null or empty result leaves both fields unchanged, so the next call retries.
        /// Exceptions are sent to telemetry without awaiting and then swallowed, so callers just
        /// see no definitions.
        /// </summary>
        private async Task LoadFromServerAsync()
        {
            try
            {
                var definitions = await _serverConfigurationService.GetAsync<AppScreenshotDefinitions>(ServerConfigurationKey.ApplicationScreenshotDefinition, CancellationToken.None);
                var definitionsDict = ToDictionary(definitions);
                if (definitionsDict is null || definitionsDict.Count == 0)
                {
                    return;
                }

                _appScreenshotDefinitions = definitionsDict;
                // The minimum size is only taken together with a non-empty definition set.
                _minWidthHeight = definitions.MinWidthOrHeight;
            }
            catch (Exception ex)
            {
                _telemetryService.SendExceptionAsync(ex).DoNotAwait(); 
            }
        }

        private static Dictionary<string, AppScreenshotDefinition[]>? ToDictionary(AppScreenshotDefinitions? definitions)
        {
            if (definitions == null)
            {
                return null;
            }

            // Entries whose app names differ only in case are merged into one array, keeping their
            // original order.
            return definitions.Applications
                .GroupBy(a => a.App.ToLowerInvariant())
                .ToDictionary(g => g.Key, g => g.ToArray());
        }
    }
}
