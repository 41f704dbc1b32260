/*
 * Builds the selection data a selection session starts from. That data holds an application
 * descriptor for the target app, one Valid element entry for the target and one for each of its
 * anchors, and optionally a point taken from the target DTO. The DTO overload first converts the
 * DTO into a target, then delegates and keeps the DTO only for its point offset.
 */
using System.Activities.Presentation;

using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

using IBaseTarget = UiPath.UIAutomationNext.Contracts.ITarget;
using TargetAnchorable = UiPath.UIAutomationNext.Activities.TargetAnchorable;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless
{
    /// <summary>
    /// Contains methods for building ISelectionApplicationData from target dto's or target and app instances
    /// </summary>
    internal static class SelectionApplicationDataExtensions
    {
        public static ISelectionApplicationData GetSelectionApplicationData(ITargetApp targetApp, TargetAnchorableDto targetDto, IArgumentStringViewService argStringViewService)
        {
            var target = CommonConverters.TargetConverters.FromTargetDto(targetDto, argStringViewService);
            return GetSelectionApplicationData(targetApp, target, targetDto);
        }

        public static ISelectionApplicationData GetSelectionApplicationData(ITargetApp targetApp, ITargetAnchorable target, TargetAnchorableDto targetDto = null)
        {
            // One descriptor instance is shared by the application and every element entry, so all
            // entries refer to the same app.
            var appDescriptor = new ApplicationDescriptorElement(targetApp);

            var appData = new SelectionApplicationData
            {
                Application = appDescriptor,
            };

            // With no target, the data holds only the application and no element entries.
            if (target != null)
            {
                appData.Elements.Add(new ElementInfo(appDescriptor, new TargetDescriptorElement(target),
                    ElementType.Target, ElementStatus.Valid));

                // Anchors follow the target in list order. For example, a target with two anchors
                // yields three entries: target, anchor, anchor.
                target.Anchors.ForEach(anchor =>
                    {
                        appData.Elements.Add(new ElementInfo(appDescriptor, new TargetDescriptorElement(anchor),
                            ElementType.Anchor, ElementStatus.Valid));
                    });
            }

            // The point is set only when a DTO with an offset is given; a call without a DTO never
            // sets it.
            if (targetDto?.PointOffset != null)
            {
                appData.Point = new PointData
                {
                    X = targetDto.PointOffset.X,
                    Y = targetDto.PointOffset.Y,
                    Position = targetDto.PointOffset.Position.ToPointAnchoring(),
                };
            }

            return appData;
        }
    }
}
