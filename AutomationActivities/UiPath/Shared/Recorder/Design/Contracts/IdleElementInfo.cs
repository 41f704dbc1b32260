using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// An element shown while the selection waits, kept by the selection it belongs to; it reads
    /// everything else from the element it wraps.
    /// </summary>
    internal class IdleElementInfo : IIdleElementInfo
    {
        private readonly IElementInfo _element;

        public IdleElementInfo(IElementInfo element, int selectionId = 0)
        {
            _element = element;
            SelectionId = selectionId;
        }

        public int SelectionId { get; }

        public virtual bool IsIncludedInSnapshot => false;

        public IDescriptorElement Application => _element.Application;

        public IDescriptorElement Element => _element.Element;

        public ElementType Type => _element.Type;

        public ElementStatus Status
        {
            get => _element.Status;
            set => _element.Status = value;
        }

        public ElementStatusReason StatusReason
        {
            get => _element.StatusReason;
            set => _element.StatusReason = value;
        }

        public ElementRendering Rendering => _element.Rendering;

        public IElementActionInfo ActionInfo => _element.ActionInfo;

        public IElementInfo ToElementInfo() => _element;
    }
}
