/*
 * Data shapes for script results: a DOM snapshot with context, elements and a containment flag, a
 * map of string-array attributes, and a point.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Services.Js
{
    internal record DOMWebData(
        WebContextData WebContext,
        WebElementData[] Elements,
        bool IsCompletelyContained
    );

    internal record DOMWebAttributesData
    (
        IDictionary<string, string[]> AttributesForId
    )
    {
    }

    class PointInTarget
    {
        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// Not serialized; a point at exactly (0,0) counts as empty.
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => X == 0 && Y == 0;
    }
}
