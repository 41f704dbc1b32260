/*
 * Extends base element info with a required type, rendering and action details, plus a writable
 * status and status reason.
 */
using System;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IElementInfo : IBaseElementInfo
    {
        ElementType Type { get; }

        ElementStatus Status { get; set; }

        ElementStatusReason StatusReason { get; set; }

        ElementRendering Rendering { get; }

        IElementActionInfo ActionInfo { get; }
    }
}
