using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// How the highlight of an element is drawn: as a filled region, as a window frame, or as a
    /// message only.
    /// </summary>
    internal class ElementRendering
    {
        public static ElementRendering AsWindow => new ElementRendering { Type = ElementRenderingType.Window };

        public static ElementRendering FillWithNoIcon => new ElementRendering { IsIconVisible = false };

        public ElementRenderingType Type { get; set; }

        public string Message { get; set; }

        public bool IsFilled { get; set; } = true;

        public bool IsIconVisible { get; set; } = true;

        public bool IsAnimated { get; set; }

        public static ElementRendering AsOnlyMessageNoFill(string message, bool isAnimated = false) =>
            new ElementRendering
            {
                Type = ElementRenderingType.Message,
                Message = message,
                IsFilled = false,
                IsIconVisible = false,
                IsAnimated = isAnimated,
            };
    }
}
