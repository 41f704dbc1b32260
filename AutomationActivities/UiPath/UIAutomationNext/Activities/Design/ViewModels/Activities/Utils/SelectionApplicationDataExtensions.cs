/*
 * Turns a target application and its anchorable target into selection application data for the
 * recorder. The DTO overload first converts the DTO into an anchorable target, then defers to the
 * main overload. That overload adds the target as a full element and each anchor as an anchor
 * element, all tied to one application descriptor, and copies the DTO's point offset when there is
 * one.
 */
using System.ComponentModel.Design;
using System.Drawing;
using UiPath.Core;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils
{
    using Shared = UiPath.Shared;

    internal static class SelectionApplicationDataExtensions
    {
        public static ISelectionApplicationData GetSelectionApplicationData(ITargetApp targetApp, TargetAnchorableDto targetDto, IArgumentStringViewService argStringViewService)
        {
            var conv = UiPath.UIAutomationNext.Activities.Design.CommonConverters.TargetConverters.FromTargetDto(targetDto, argStringViewService);
            return GetSelectionApplicationData(targetApp, (ITargetAnchorable)conv, targetDto);
        }

        public static ISelectionApplicationData GetSelectionApplicationData(ITargetApp targetApp, ITargetAnchorable target, TargetAnchorableDto targetDto = null)
        {
            var appDescriptor = new ApplicationDescriptorElement(targetApp);
            var appData = new SelectionApplicationData
            {
                Application = appDescriptor,
            };

            // With a null target the data holds only the application and no elements, though a
            // point offset is still copied from the DTO.
            if (target is not null)
            {
                appData.Elements.Add(new ElementInfo(appDescriptor, new TargetDescriptorElement(target), Shared.Recorder.Enums.ElementType.Full));

                target.Anchors.ForEach(anchor =>
                {
                    appData.Elements.Add(new ElementInfo(appDescriptor, new TargetDescriptorElement(anchor), Shared.Recorder.Enums.ElementType.Anchor));
                });
            }

            if (targetDto?.PointOffset is not null)
            {
                // X and Y are copied as they are, and the DTO's position is mapped to the
                // recorder's point anchoring.
                appData.Point = new PointData
                {
                    X = targetDto.PointOffset.X,
                    Y = targetDto.PointOffset.Y,
                    Position = targetDto.PointOffset.Position.ToPointAnchoring()
                };
            }

            return appData;
        }
    }
}
