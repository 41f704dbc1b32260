/*
 * Infers a more suitable UI node at a point inside an already located element or detected region
 * by asking the driver which node lies at the centre, then checking its role and bounds. One
 * overload refines a search result that is selector based and was not matched by the primary step,
 * and records the inferred node under a fuzzy search step. The other turns a detected region into
 * a node and may swap in a nearby CheckBox or a ListBox parent. It rejects nodes whose bounds do
 * not fit the region.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Extensions;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.Core.Activities.Anchor2.Helpers;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class TargetFindInferNodeService : ITargetFindInferNodeService
    {
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IUiRoleService _roleService;

        public TargetFindInferNodeService(IDriverAsyncService driverAsyncService, IUiRoleService roleService)
        {
            _driverAsyncService = driverAsyncService;
            _roleService = roleService;
        }

        public async Task InferNodeAsync(ITargetFindRequest request, IRuntimeContext runtimeContext, ISearchResult searchResult)
        {
            // Nothing to infer when there is no node, when the match came from the primary search
            // step, or when the requested target is not selector based.
            if (searchResult?.Target?.UiNode == null 
                || searchResult.Target.IsPrimarySearchStep()
                || !request.Target.IsSelfSelectorBased())
            {
                return;
            }

            var region = searchResult.Target.ElementMatch.Region;
            var elementPurpose = runtimeContext.ActivityType.GetElementPurpose();

            // Half the matched region's width and height gives its centre relative to the found
            // node; for example, a 200x40 region probes (100, 20).
            var newNodeX = await _driverAsyncService.FromRelativePositionAsync(
                searchResult.Target.UiNode, region.Width / 2, region.Height / 2, elementPurpose);

            // Only the Select activity can pass validation, so for any other activity type the
            // search result is left unchanged.
            if (newNodeX != null && await IsInferredNodeValidAsync(newNodeX, runtimeContext.ActivityType))
            {
                // The inferred target is tagged PrimaryFuzzyScope when that step is enabled on the
                // request, otherwise PrimaryFuzzyUix.
                searchResult.SetInferredTarget(newNodeX,
                    request.Target.IsEnabled(TargetSearchSteps.PrimaryFuzzyScope)
                        ? TargetSearchSteps.PrimaryFuzzyScope
                        : TargetSearchSteps.PrimaryFuzzyUix);

                request.Logger?.Log(string.Format(UiPath_UIAutomationNext.TargetInferred, searchResult.OriginalTarget.SearchStep.GetDisplayName()), TraceEventType.Information);
            }
        }

        public async Task<IUiNodeX> InferNodeAsync(System.Drawing.Rectangle clientRegion, IUiNodeX application, VisionCategoryType categoryType, SelectionActivityType activityType)
        {
            if (application == null)
            {
                return null;
            }

            var clickLocationX = clientRegion.Center();

            var node = await _driverAsyncService.FromRelativePositionAsync(application,
                clickLocationX.X, clickLocationX.Y, activityType.GetElementPurpose());

            if (node == null)
            {
                return null;
            }

            // A missing position becomes Rectangle.Empty, which the size check below rejects.
            System.Drawing.Rectangle area = await _driverAsyncService.GetClientPositionAsync(node) ?? System.Drawing.Rectangle.Empty;
            if (area.Width == 0 || area.Height == 0)
            {
                return null;
            }
            if (categoryType == VisionCategoryType.CheckBoxRadio && (await _roleService.GetElementTypeAsync(node)) ==
                    UIElementType.Text)
            {
                // Text lying right of and below the region's top-left corner is tested as a
                // possible checkbox label by probing the midpoint between the two top-left
                // corners; for example, a region at (100, 50) and text at (120, 60) probe (110,
                // 55).
                if (area.X > clientRegion.X && area.Y > clientRegion.Y)
                {
                    var testInferPoint = new System.Drawing.Point((int)System.Math.Round((clientRegion.X + area.X) / 2.0), (int)System.Math.Round((clientRegion.Y + area.Y) / 2.0));
                    var parentNode = await _driverAsyncService.FromRelativePositionAsync(application, testInferPoint.X, testInferPoint.Y, activityType.GetElementPurpose());
                    if (parentNode != null && await _roleService.GetElementTypeAsync(parentNode) == UIElementType.CheckBox)
                    {
                        area = await _driverAsyncService.GetClientPositionAsync(parentNode) ?? System.Drawing.Rectangle.Empty;
                        node = parentNode;
                    }
                }
            }
            // A list item found inside a detected input box is replaced by its ListBox parent.
            if (categoryType == VisionCategoryType.InputBox)
            {
                var parentNode = await GetListDetectedAsInputBox(node);
                if (parentNode != null)
                {
                    node = parentNode;
                    area = await _driverAsyncService.GetClientPositionAsync(node) ?? System.Drawing.Rectangle.Empty;
                }
            }
            // Rejects a replacement node whose position could not be read.
            if (area == System.Drawing.Rectangle.Empty)
            {
                return null;
            }
            var inflatedClientRegion = clientRegion;
            // Inflate grows the node's bounds by 10 on every side, so a 100x20 rectangle at (50,
            // 50) becomes 120x40 at (40, 40). The region must lie fully inside these bounds, and
            // the node may be at most three times as tall as the region.
            area.Inflate(10, 10);
            if (!area.Contains(inflatedClientRegion) || area.Height > inflatedClientRegion.Height * 3)
            {
                return null;
            }
            return node;
        }

        /// <summary>
        /// Returns the parent only when the node is a ListItem and its parent is a ListBox;
        /// otherwise it returns null.
        /// </summary>
        internal async Task<IUiNodeX> GetListDetectedAsInputBox(IUiNodeX node)
        {
            var roleElementType = await _roleService.GetElementTypeAsync(node);
            if (roleElementType != UIElementType.ListItem)
            {
                return null;
            }
            var parentNode = await _driverAsyncService.GetParentAsync(node);
            var parentRole = await _roleService.GetElementTypeAsync(parentNode);
            return parentRole == UIElementType.ListBox ? parentNode : null;
        }

        /// <summary>
        /// Select is the only activity type with a validity check, which requires the node to yield
        /// select item information. Every other type, and a null node, returns false.
        /// </summary>
        private async Task<bool> IsInferredNodeValidAsync(IUiNodeX nodeX, SelectionActivityType activityType)
        {
            if (nodeX == null)
            {
                return false;
            }

            switch (activityType)
            {
                case SelectionActivityType.Select:
                    return await _driverAsyncService.GetSelectItemInfoAsync(nodeX, true) != null;
            }

            return false;
        }
    }
}
