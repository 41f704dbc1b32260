using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// An element of a selection: the application it is in, how it was found and how it is drawn.
    /// </summary>
    internal class ElementInfo : IElementInfo
    {
        public ElementInfo(IDescriptorElement application, IDescriptorElement element, ElementType type, ElementStatus status = ElementStatus.Valid, ElementRendering rendering = null)
        {
            Application = application;
            Element = element;
            Type = type;
            Status = status;
            Rendering = rendering;
        }

        public IDescriptorElement Application { get; }

        public IDescriptorElement Element { get; set; }

        public ElementType Type { get; }

        public ElementStatus Status { get; set; }

        public ElementStatusReason StatusReason { get; set; }

        public ElementRendering Rendering { get; set; }

        public IElementActionInfo ActionInfo { get; set; }
    }
}
