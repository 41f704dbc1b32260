/*
 * Date and time as separate integer fields from year to millisecond, fixed once the object is
 * built by its init-only setters, with no range checks.
 */
using System.Collections.Immutable;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Services.Js
{
    class JsDateTime
    {
        public int Year { get; init; }
        public int Month { get; init; }
        public int Day { get; init; }
        public int Hour { get; init; }
        public int Minute { get; init; }
        public int Second { get; init; }
        public int Millisecond { get; init; }
    }
}
