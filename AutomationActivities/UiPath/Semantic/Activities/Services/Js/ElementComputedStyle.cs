using System;

namespace UiPath.Semantic.Activities.Services.Js
{
    /// <summary>
    /// What the page's computed style says an element looks like: a slider, or a box drawn as an
    /// area (bordered or filled) that may be a field of its own.
    /// </summary>
    [Flags]
    internal enum ElementComputedStyle
    {
        None = 0,
        Slider = 1,
        Area = 2
    }
}
