/*
 * Describes a rectangular region picked in an application, together with its element type.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IRegionInfo
    {
        IDescriptorElement Application { get; }

        RectangleF Region { get; }

        ElementType ElementType { get; }
    }
}
