using System;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// The target features an activity type supports; a type without the attribute has the
    /// defaults: a target it may do without, input and output elements, an offset point and the
    /// object repository, inside an application card.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ActivityOptionsAttribute : Attribute, IActivityOptions
    {
        public static readonly IActivityOptions Default = new ActivityOptionsAttribute();

        public TargetRequireMode TargetMode { get; set; } = TargetRequireMode.Optional;

        public bool IsInputElementSupported { get; set; } = true;

        public bool IsOutputElementSupported { get; set; } = true;

        public bool IsOffsetPointEnabled { get; set; } = true;

        public bool IsAppCardOptional { get; set; }

        public bool RequiresAppCardOnInputElement { get; set; }

        public bool IsObjectRepositorySupported { get; set; } = true;

        public bool RequiresForeground { get; set; }

        public bool IsAppCardBrowserRequired { get; set; }
    }
}
