/*
 * Reads page element attributes in two ways: by tag, through the JS runner for one session under a
 * root node, or by attribute name, through the driver service over given nodes. The constructor
 * stores both services, and the methods share no other state or call order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Patterns.Contracts;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;


namespace UiPath.Semantic.Activities.Patterns
{
    internal class AttributesProvider : IAttributesProvider
    {
        private readonly IDriverService _driverService;
        private readonly ISemaJsRunnerService _jsRunner;
        
        public AttributesProvider(IDriverService driverService, ISemaJsRunnerService jsRunner)
        {
            _driverService = driverService;
            _jsRunner = jsRunner;
        }

        public async Task<AttributesResult> GetAttributesByTags(IDictionary<string, string[]> attributesPerTag, string sessionId, IUiNodeX rootNode)
        {
            // Only the AttributesForId map of the runner's reply is kept.
            var attributesResultById = await this._jsRunner.SemanticExtractAttributesAsync(rootNode, sessionId, attributesPerTag);

            return new AttributesResult(attributesResultById.AttributesForId);
        }

        public async Task<IEnumerable<AttributesForNodeResult>> GetAttributesByNodes(IDictionary<string, IUiNodeX[]> attributesPerNode)
        {
            var result = new List<AttributesForNodeResult>();

            foreach (var attr in attributesPerNode)
            {
                // Only the key "innerText" maps to the visible inner text; other keys are passed
                // to UiNodeAttribute.From unchanged.
                var driverAttribute = attr.Key == "innerText" ? UiNodeAttribute.HtmlVisibleInnerText : UiNodeAttribute.From(attr.Key);
                // Entries are read one awaited call at a time, so an empty dictionary gives an
                // empty list.
                var attrValues = await _driverService.GetAttributeAsync<string>(attr.Value, driverAttribute);

                // The result keeps the caller's key, so "innerText" stays the name.
                result.Add(new AttributesForNodeResult(attr.Key, attrValues));
            }

            return result;
        }
    }
}
