/*
 * Pairs an element descriptor with the descriptor of its application.
 */
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IBaseElementInfo
    {
        IDescriptorElement Application { get; }

        IDescriptorElement Element { get; }
    }
}
