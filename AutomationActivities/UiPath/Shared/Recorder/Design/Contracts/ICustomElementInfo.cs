/*
 * Adds display data to an element: optional type, color, fill opacity, hidden and enabled flags,
 * text and related elements. Type is nullable here, unlike in IElementInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ICustomElementInfo : IBaseElementInfo
    {
        ElementType? Type { get; }

        Color Color { get; }

        double FillOpacity { get; }

        bool IsHidden { get; }

        bool IsEnabled { get; }

        string Text { get; }

        IEnumerable<IDescriptorElement> RelatedElements { get; }
    }
}
