/*
 * Reads schema data out of a semantic cache: its DOM elements, its screenshot as Base64, and the
 * application's on-screen location. Every helper accepts a null cache or a null schema, and only a
 * SemanticCache instance yields a schema, so other ISemanticCache implementations get empty or
 * null results.
 */
using System;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Shared.Models.Semantic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class ISemanticCacheExtensions
    {
        public static Schema? GetSchema(this ISemanticCache cache) =>
            (cache as SemanticCache)?.Schema;

        public static DOMElement[] GetDOMElements(this ISemanticCache cache, bool locationRelativeToApplication = false)
        {
            var appLocation = locationRelativeToApplication ? cache.GetAppLocation() : default;
            return cache?.GetSchema()?.RawElements?
                .OfType<DOMRawUiNodeElement>()
                .Select(e => e.ToDOMElement(appLocation))
                .ToArray() ?? Array.Empty<DOMElement>();
        }

        public static string GetImageBase64(this ISemanticCache cache) =>
            cache?.GetSchema()?.ImageBase64 ?? cache?.GetSchema()?.IndicateElementData?.ImageBase64;

        /// <summary>
        /// The location from the indicated element data's image area takes precedence over the
        /// location of the schema's own image area.
        /// </summary>
        public static Point? GetAppLocation(this ISemanticCache cache) =>
            cache?.GetSchema()?.IndicateElementData?.ImageArea.Location ?? cache?.GetSchema()?.ImageArea.Location;
    }
}
