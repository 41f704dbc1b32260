/*
 * Highlights a UI element with a chosen color for a set time. ExecuteAsync uses a two-second
 * default when no duration is given and packs the color and the duration in milliseconds into a
 * HighlightData. It reports the start, searches for the target node, and hands the data to the
 * action service's highlight call. The result carries the runtime context and the node that was
 * found.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using NColor = System.Drawing.Color;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Visually highlight the UI element/object targeted by the activity
    /// </summary>
    [ActivityType(SelectionActivityType.NHighlight)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameHighlight))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionHighlight))]
    public class NHighlight : TargetBase
    {
        /// <summary>
        /// The designer-facing constructor passes a null resolver to the internal one, so both
        /// creation paths set the same default color.
        /// </summary>
        public NHighlight(): this(null) { }
        
        internal NHighlight(IServiceResolver serviceResolver) : base(serviceResolver) 
        {
            // Color is a plain property rather than an argument, so its default is set here and
            // not through a DefaultValue attribute.
            Color = Constants.DefaultHighlightColor;
        }

        /// <summary>
        ///  The duration of the highlight, in seconds.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDuration))]
        [LocalizedDescription(nameof(Resources.PropertyHighlightTimeDescription))]
        [NextArgumentSetting(nameof(HighlightTime))]
        [DefaultValue(null)]
        public InArgument<double> HighlightTime { get; set; }

        /// <summary>
        /// The color used to highlight the target
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyColor))]
        [LocalizedDescription(nameof(Resources.PropertyColorDescription))]
        public NColor Color { get; set; }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken token)
        {
            // This call supplies 2 as the value when HighlightTime is unset. Because the property
            // is in seconds, the conversion below then gives a Duration of 2000 ms.
            HighlightTime.SetIfNull(context, 2);
            var runtimeContext = PrepareRuntimeContext(context, token);
            var data = new HighlightData
            {
                Activity = this,
                Color = Color,
                Duration = HighlightTime.GetAsMilliseconds(context)
            };

            // The start is reported with the data before the search, so NodeX is still unset at
            // this point.
            ActivityStart(runtimeContext, data);

            // NodeX is filled only after the search, and the highlight call below needs it to know
            // which element to outline.
            data.NodeX = await SearchNodeAsync(runtimeContext, token);
            await ActivityActionService.Value.HighlightAsync(data, token);

            return new ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
