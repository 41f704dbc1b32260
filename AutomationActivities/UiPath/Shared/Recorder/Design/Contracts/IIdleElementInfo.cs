/*
 * Element info kept in an idle selection, with its selection id, a snapshot flag and conversion
 * back to IElementInfo.
 */
namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IIdleElementInfo : IElementInfo, IBaseElementInfo
    {
        int SelectionId { get; }

        bool IsIncludedInSnapshot { get; }

        IElementInfo ToElementInfo();
    }
}
