using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class ElementComputedStyleExtensions
    {
        /// <summary>
        /// This is a flag test. It is true whenever the Slider bits are set, even if other style
        /// flags are set too.
        /// </summary>
        public static bool IsSlider(this ElementComputedStyle style) => style.HasFlag(ElementComputedStyle.Slider);

        public static bool IsArea(this ElementComputedStyle style) => style.HasFlag(ElementComputedStyle.Area);
    }
}
