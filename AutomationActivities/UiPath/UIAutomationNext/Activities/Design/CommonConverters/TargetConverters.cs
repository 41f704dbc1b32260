/*
 * Converts UI automation targets between their design-time models and the API DTOs, in both
 * directions: target apps, anchorable targets with their anchor targets, point offsets and
 * rectangles. Converting an anchorable target also calls the point offset converters and the
 * rectangle helpers, and converts each anchor through the single-target converters by way of
 * private list helpers. Selector strings become arguments, and arguments become strings, through
 * an optional IArgumentStringViewService; when it is null, literal arguments and their AsString
 * text are used instead. Null app and anchorable inputs give null, while single targets must not
 * be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Activities;
using System.Drawing;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.CommonConverters
{
    internal static class TargetConverters
    {
        public static TargetAppDto ToTargetAppDto(this ITargetApp selectedTargetApp)
        {
            if (selectedTargetApp == null)
            {
                return null;
            }

            var dto = new TargetAppDto()
            {
                BrowserType = selectedTargetApp.BrowserType,
                IsExactTitleEnabled = selectedTargetApp.IsExactTitleEnabled,
                IsInferredFromTarget = selectedTargetApp.IsInferredFromTarget,
                Selector = selectedTargetApp.Selector,
                Url = selectedTargetApp.Url,
                AttachMode = selectedTargetApp.AttachMode,
            };

            // Urls come only from an app that is also an IDesignTimeTargetApp; for any other app,
            // or when Urls is null, the DTO's Urls stays null.
            dto.Urls = (selectedTargetApp as IDesignTimeTargetApp)?.Urls?.ToArray();
            return dto;
        }

        public static ITargetApp FromTargetAppDto(this TargetAppDto targetApp)
        {
            if (targetApp == null)
            {
                return null;
            }

            // Two settings are not carried by the DTO and are derived here instead: attaching to
            // the active tab is on for any browser type other than None, and foreground checks are
            // always on.
            var selectedTargetApp = new UiPath.UIAutomationNext.Models.TargetAppModel
            {
                Selector = targetApp.Selector,
                Url = targetApp.Url,
                BrowserType = targetApp.BrowserType,
                AttachMode = targetApp.AttachMode,
                EnableAttachToActiveTab = targetApp.BrowserType != NBrowserType.None,
                EnableForegroundChecks = true,
            };
            // A null, empty or whitespace selector leaves EnabledSelectorTypes null. Otherwise the
            // variant types come from the browser type and the exact-title flag; for example, a
            // selector of "   " gives null even when a browser type is set.
            selectedTargetApp.EnabledSelectorTypes = string.IsNullOrWhiteSpace(targetApp.Selector) ? null : UiPath.UIAutomationNext.Models.TargetAppModel.GetDesignTimeSelectorVariantTypes(targetApp.BrowserType, targetApp.IsExactTitleEnabled);
            selectedTargetApp.IsExactTitleEnabled = targetApp.IsExactTitleEnabled;
            selectedTargetApp.IsInferredFromTarget = targetApp.IsInferredFromTarget;
            ((IDesignTimeTargetApp)selectedTargetApp).Urls = targetApp.Urls;
            // Urls are written through the IDesignTimeTargetApp view of the model, the same view
            // ToTargetAppDto reads them from, so they survive a round trip.
            return selectedTargetApp;
        }

        /// <summary>
        /// Copies the plain fields and turns the three selector strings into arguments through
        /// ToArgument. WaitForReady is wrapped as a literal argument. The point offset goes through
        /// FromDto, so a zero offset at the centre becomes null. A null rectangle becomes
        /// Rectangle.Empty.
        /// </summary>
        public static TargetAnchorable FromTargetDto(this TargetAnchorableDto selectedTarget, IArgumentStringViewService argumentStringViewService = null)
        {
            if (selectedTarget == null)
            {
                return null;
            }

            var anchorableModel = new TargetAnchorable()
            {
                Id = selectedTarget.Id,
                Guid = selectedTarget.Guid,
                BrowserURL = selectedTarget.BrowserURL,
                InformativeScreenshot = selectedTarget.InformativeScreenshot,
                IsResponsive = selectedTarget.IsResponsive,
                Version = selectedTarget.Version,
                FuzzyAccuracy = selectedTarget.FuzzyAccuracy,
                FuzzyMatches = selectedTarget.FuzzyMatches,
                FuzzySelectorArgument = ToArgument(argumentStringViewService, selectedTarget.FuzzySelector),
                FullSelectorArgument = ToArgument(argumentStringViewService, selectedTarget.Selector),
                ScopeSelectorArgument = ToArgument(argumentStringViewService, selectedTarget.ScopeSelector),
                WaitForReadyArgument = new System.Activities.InArgument<NWaitForReady>(selectedTarget.WaitForReady),
                SelectionStrategy = selectedTarget.SelectionStrategy,
                PointOffset = selectedTarget.PointOffset.FromDto(),
                SearchSteps = selectedTarget.SearchSteps,
                Visibility = selectedTarget.Visibility,
                Text = selectedTarget.Text,
                ElementType = selectedTarget.ElementType,
                TextMethod = selectedTarget.TextMethod,
                TargetType = selectedTarget.TargetType,
                DesignTimeRectangle = FromRectangleDto(selectedTarget.DesignTimeRectangle),
            };

            // With no anchors, nothing is added. Otherwise each anchor DTO is converted to a
            // Target and added in order through AddAnchor; the list helper returns a List so that
            // List.ForEach can be used here.
            selectedTarget.Anchors?.FromTargetDto(argumentStringViewService)
                .ForEach(anchorableModel.AddAnchor);
            
            return anchorableModel;
        }

        /// <summary>
        /// The reverse of FromTargetDto for anchorable targets. WaitForReady is read through
        /// GetValueOrDefault, so an argument with no value becomes the enum's default. Only anchors
        /// that are Target instances are converted; any other anchor type is left out of the DTO,
        /// and null Anchors stay null.
        /// </summary>
        public static TargetAnchorableDto ToTargetDto(this TargetAnchorable selectedTarget, IArgumentStringViewService argumentStringViewService = null)
        {
            if (selectedTarget == null)
            {
                return null;
            }

            return new TargetAnchorableDto()
            {
                Id = selectedTarget.Id,
                Guid = selectedTarget.Guid,
                BrowserURL = selectedTarget.BrowserURL,
                InformativeScreenshot = selectedTarget.InformativeScreenshot,
                IsResponsive = selectedTarget.IsResponsive,
                Version = selectedTarget.Version,
                FuzzyAccuracy = selectedTarget.FuzzyAccuracy,
                FuzzyMatches = selectedTarget.FuzzyMatches,
                Selector = ToStringView(argumentStringViewService, selectedTarget.FullSelectorArgument),
                FuzzySelector = ToStringView(argumentStringViewService, selectedTarget.FuzzySelectorArgument),
                ScopeSelector = ToStringView(argumentStringViewService, selectedTarget.ScopeSelectorArgument),
                PointOffset = selectedTarget.PointOffset.ToDto(),
                SearchSteps = selectedTarget.SearchSteps,
                Visibility = selectedTarget.Visibility,
                Text = selectedTarget.Text,
                WaitForReady = selectedTarget.WaitForReadyArgument.GetInArgumentValue().GetValueOrDefault(),
                SelectionStrategy = selectedTarget.SelectionStrategy,
                ElementType = selectedTarget.ElementType,
                TextMethod = selectedTarget.TextMethod,
                TargetType = selectedTarget.TargetType,
                DesignTimeRectangle = ToRectangleDto(selectedTarget.DesignTimeRectangle),
                Anchors = selectedTarget.Anchors?.OfType<Target>().ToTargetDto(argumentStringViewService),
            };
        }

        /// <summary>
        /// A target known only by its contract: converted as the model it is; null for any other.
        /// </summary>
        public static TargetAnchorableDto ToTargetDto(this ITargetAnchorable selectedTarget, IArgumentStringViewService argumentStringViewService = null) =>
            (selectedTarget as TargetAnchorable).ToTargetDto(argumentStringViewService);

        /// <summary>
        /// Has no null check, so selectedTarget must not be null. The selectors become arguments
        /// through the same service rules as the anchorable conversion, and a null rectangle
        /// becomes Rectangle.Empty.
        /// </summary>
        public static Target FromTargetDto(this TargetDto selectedTarget, IArgumentStringViewService argumentStringViewService = null)
        {
            return new Target()
            {
                Id = selectedTarget.Id,
                FuzzyAccuracy = selectedTarget.FuzzyAccuracy,
                FuzzyMatches = selectedTarget.FuzzyMatches,
                FuzzySelectorArgument = ToArgument(argumentStringViewService, selectedTarget.FuzzySelectorArgument),
                FullSelectorArgument = ToArgument(argumentStringViewService, selectedTarget.FullSelectorArgument),
                SearchSteps = selectedTarget.SearchSteps,
                Text = selectedTarget.Text,
                FriendlyName = selectedTarget.FriendlyName,
                ElementType = selectedTarget.ElementType,
                TextMethod = selectedTarget.TextMethod,
                TargetType = selectedTarget.TargetType,
                DesignTimeRectangle = selectedTarget.DesignTimeRectangle.FromRectangleDto(),
            };
        }

        /// <summary>
        /// Has no null check, so selectedTarget must not be null. The selector arguments become
        /// strings through ToStringView, and the rectangle is always copied into a DTO, even when
        /// it is empty.
        /// </summary>
        public static TargetDto ToTargetDto(this Target selectedTarget, IArgumentStringViewService argumentStringViewService = null)
        {
            return new TargetDto()
            {
                Id = selectedTarget.Id,
                FuzzyAccuracy = selectedTarget.FuzzyAccuracy,
                FuzzyMatches = selectedTarget.FuzzyMatches,
                FuzzySelectorArgument = ToStringView(argumentStringViewService, selectedTarget.FuzzySelectorArgument),
                FullSelectorArgument = ToStringView(argumentStringViewService, selectedTarget.FullSelectorArgument),
                SearchSteps = selectedTarget.SearchSteps,
                Text = selectedTarget.Text,
                FriendlyName = selectedTarget.FriendlyName,
                ElementType = selectedTarget.ElementType,
                TextMethod = selectedTarget.TextMethod,
                TargetType = selectedTarget.TargetType,
                DesignTimeRectangle = selectedTarget.DesignTimeRectangle.ToRectangleDto(),
            };
        }

        /// <summary>
        /// A null sequence gives null rather than an empty list. Anchors keep their order, and each
        /// one goes through the single-target converter with the same service.
        /// </summary>
        private static List<Target> FromTargetDto(this IEnumerable<TargetDto> selectedTargetAnchors, IArgumentStringViewService argumentStringViewService)
        {
            return selectedTargetAnchors?
                .Select(anchor => anchor.FromTargetDto(argumentStringViewService))
                .ToList();
        }

        /// <summary>
        /// A null sequence gives null, so a model with no anchor list produces a DTO whose Anchors
        /// is null.
        /// </summary>
        private static TargetDto[] ToTargetDto(this IEnumerable<Target> selectedTargetAnchors, IArgumentStringViewService argumentStringViewService)
        {
            return selectedTargetAnchors?
                .Select(anchor => anchor.ToTargetDto(argumentStringViewService))
                .ToArray();
        }

        /// <summary>
        /// Rectangle is a struct, so there is no null case here. Rectangle.Empty becomes a DTO with
        /// X, Y, Width and Height all 0, not a null DTO.
        /// </summary>
        internal static RectangleDto ToRectangleDto(this System.Drawing.Rectangle rectangle) => new RectangleDto
        {
            Height = rectangle.Height,
            Width = rectangle.Width,
            X = rectangle.X,
            Y = rectangle.Y,
        };

        private static System.Drawing.Rectangle FromRectangleDto(this RectangleDto rectangle)
        {
            // A null DTO maps to Rectangle.Empty, which is (0, 0, 0, 0). A DTO holding all zeros
            // maps to the same value, so Empty round-trips unchanged.
            return (rectangle == null) ? Rectangle.Empty : new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// The text as an argument: through the service when there is one, else as a literal, as
        /// at run time, where the selectors hold no variables any more.
        /// </summary>
        private static InArgument<string> ToArgument(IArgumentStringViewService argumentStringViewService, string text) =>
            argumentStringViewService != null
                ? argumentStringViewService.StringViewToArgument(text, true)
                : text == null ? null : new InArgument<string>(text);

        /// <summary>
        /// When there is no service, the argument's own AsString text is used instead of the
        /// service's string view.
        /// </summary>
        private static string ToStringView(IArgumentStringViewService argumentStringViewService, InArgument<string> argument) =>
            argumentStringViewService != null ? argumentStringViewService.ArgumentToStringView(argument) : argument.AsString();
    }
}
