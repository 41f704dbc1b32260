/*
 * Assigns UI element types and auto anchors to the elements held in a DOMCache through static
 * steps of DOMExtractorService. Computer-vision detections are matched onto DOM elements under
 * their center; a matching element is retyped with source CV and registered in the cache's element
 * definitions. Those definitions, looked up by exact size, can then type still-unknown elements.
 * Buttons that have a main anchor may get their type overridden, and anchors are computed for
 * relevant elements and groups. All steps share state only by mutating the cache's elements, so
 * definitions added by the CV step are seen by any step that runs after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq.Expressions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Models.CV;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Utils;
using UiPath.Core;

namespace UiPath.Semantic.Activities.Services
{
    internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
    {
        /// <summary>
        /// Walks core CV detections in reading order (top, then left) and, for each, either retypes
        /// an overlapping input, skips the detection, or picks one DOM element to take the CV type.
        /// </summary>
        private static void FillElementTypeByCV(DOMCache cache, AnalysisRequest request)
        {
            if (cache.CVData?.Elements == null)
                return;

            foreach (var cvEl in cache.CVData.Elements
                .OrderBy(e => e.AbsoluteRegion.Top)
                .ThenBy(e => e.AbsoluteRegion.Left)
                .Where(e => CoreCVElementHelper.IsCoreCVElement(e.CategoryType)))
            {
                // Only DOM elements whose region contains this point are considered, so a
                // detection is matched by its center rather than by overlap.
                var cvElCenter = cvEl.AbsoluteRegion.Center();

                WebElementData candidate = default;

                var cvElType = cvEl.CategoryType.ToUIElementType();
                // A dropdown check can replace the mapped category, so every later comparison uses
                // ComboBox.
                if (IsCvDropdown(cache, cvEl))
                    cvElType = UIElementType.ComboBox;

                if (!request.EnableFullExtraction && cvElType == UIElementType.Image)
                    continue;

                var shouldBeAdded = true;
                // Sorted by ascending area, so the loop below visits the tightest containing
                // element first and widens outward.
                var allElements = cache.Elements
                    .Where(e => e.AbsoluteRegion.Contains(cvElCenter))
                    .OrderBy(e => e.AbsoluteRegion.Area())
                    .ToArray();

                // A visible element already typed by a framework or pattern wins over CV, so the
                // detection is dropped entirely.
                if (allElements.Any(e => !e.IsHidden && e.ElementTypeSource.IsFrameworkOrPatternBased()))
                    continue;

                // A hidden native radio or checkbox that is already represented by another element
                // means this detection duplicates a known control.
                if ((cvElType == UIElementType.RadioButton || cvElType == UIElementType.CheckBox) 
                    && allElements.Any(e => e.IsHidden && e.ElementType == cvElType && e.ElementTypeSource.IsDOMOrFrameworkOrPatternBased() && e.IsRepresentedBy != null))
                {
                    continue;
                }

                // Inputs seen before a match, kept so a later candidate that overlaps one of them
                // updates that input instead of becoming a second element.
                var similarRegionInputs = new List<WebElementData>();

                foreach (var el in allElements)
                {
                    if (el.IsHidden) continue;

                    if (el.ElementType.IsInputElement())
                    {
                        // An input with nearly the same region already stands for this detection,
                        // so no new element is made; only a ComboBox detection may upgrade its
                        // type.
                        if (el.AbsoluteRegion.IsSimilar(cvEl.AbsoluteRegion))
                        {
                            // don't add a new one
                            if (cvElType == UIElementType.ComboBox && el.ElementType != UIElementType.ComboBox)
                            {
                                el.ElementType = cvElType;
                                el.ElementTypeSource = ElementTypeSource.CV;
                            }
                            shouldBeAdded = false;
                            break;
                        }

                        if ((el.ElementType is UIElementType.RadioButton or UIElementType.CheckBox))
                        {
                            var reg = el.AbsoluteRegion;
                            // A radio or checkbox larger than 10 by 10 pixels under the center is
                            // treated as the real control, so the detection adds nothing.
                            if (reg.Width > 10 && reg.Height > 10)
                            {
                                shouldBeAdded = false;
                                break;
                            }
                        }

                        if (cvElType == UIElementType.DataGrid && el.IsContentEditable)
                        {
                            // A content-editable input about as wide as a detected grid is taken
                            // to be that grid.
                            if (cvEl.AbsoluteRegion.Width.IsSimilar(el.AbsoluteRegion.Width))
                            {
                                shouldBeAdded = false;
                                break;
                            }
                        }

                        similarRegionInputs.Add(el);
                    }

                    // A button-like element with nearly the same region is taken at once as the
                    // candidate for an input or image detection.
                    if ((cvElType.IsInputElement() || cvElType == UIElementType.Image) && (el.IsButtonByTag() || el.IsButtonByRole()))
                    {
                        if (el.AbsoluteRegion.IsSimilar(cvEl.AbsoluteRegion))
                        {
                            candidate = el;
                            break;
                        }
                    }

                    // Role-based inputs are accepted with a looser similarity threshold of 0.7.
                    if (cvElType.IsInputElement() && el.IsInputByRole() && el.AbsoluteRegion.IsSimilar(cvEl.AbsoluteRegion, 0.7))
                    {
                        candidate = el;
                        break;
                    }

                    if (HaveSimilarPosition(cvEl, el))
                    {
                        // Among positional matches the one closer to the detection replaces the
                        // current candidate; the first match is taken when none exists.
                        if (candidate == null || cvEl.AbsoluteRegion.ClosestByPosition(candidate.AbsoluteRegion, el.AbsoluteRegion) != candidate.AbsoluteRegion)
                        {
                            candidate = el;
                        }
                    }

                    // Once an element fully contains the detection, larger ancestors are not
                    // searched.
                    if (el.AbsoluteRegion.Contains(cvEl.AbsoluteRegion))
                    {
                        // don't want to exceed the scope of the group..
                        break;
                    }

                }

                if (!shouldBeAdded)
                    continue;

                // Fallback for radio and checkbox detections: take the smallest containing element
                // unless it is an iframe, differs in height by more than 10 pixels, or already has
                // a matching typed child.
                if (candidate == null && cvElType is UIElementType.RadioButton or UIElementType.CheckBox)
                {
                    candidate = allElements.FirstOrDefault();
                    if (candidate != null && candidate.IsIFrameByTag())
                    {
                        candidate = default;
                    }

                    if (candidate != null && Math.Abs(candidate.AbsoluteRegion.Height - cvEl.AbsoluteRegion.Height) > 10)
                    {
                        candidate = default;
                    }

                    if (candidate != null && cache.GetChildren(candidate, e => 
                        e.ElementType == cvElType && 
                        !e.IsHidden && 
                        e.ElementTypeSource.IsDOMOrFrameworkOrPatternBased()).SingleOrDefaultSafe() != null)
                    {
                        candidate = default;
                    }
                }

                if (candidate == default)
                    continue;

                // If the candidate coincides with an input collected above, that input is kept and
                // at most upgraded to ComboBox.
                var similarCandidate = similarRegionInputs.FirstOrDefault(c => c.AbsoluteRegion.IsSimilar(candidate.AbsoluteRegion));
                if (similarCandidate != null)
                {
                    if (cvElType == UIElementType.ComboBox && similarCandidate.ElementType != UIElementType.ComboBox)
                    {
                        similarCandidate.ElementType = cvElType;
                        similarCandidate.ElementTypeSource = ElementTypeSource.CV;
                    }
                }
                else if (request.EnableFullExtraction || cvElType != UIElementType.Image)
                {
                    // The candidate gets the CV type only after the extra radio, checkbox, combo
                    // and grid checks pass.
                    if (!IsValidCandidateForCv(cache, candidate, cvElType))
                    {
                        continue;
                    }

                    candidate.ElementType = cvElType;
                    candidate.ElementTypeSource = ElementTypeSource.CV;

                    if (cvEl.CategoryType == VisionCategoryType.CloseOrMinimizeButton)
                        candidate.ButtonInfo = new ButtonInfo()
                        {
                            Type = ButtonType.Close
                        };

                    if (cvElType is UIElementType.RadioButton or UIElementType.CheckBox)
                    {
                        // The selection state comes from the CV flag, mapping to On or Off.
                        candidate.Selected = cvEl.Flag.HasFlag(CvFlagType.IsSelected) ? CellState.On : CellState.Off;
                    }

                    // Registering the element here makes its type available to the
                    // definition-based typing step.
                    cache.AddToElementDefinitions(candidate, cvElType);
                }
            }
        }

        /// <summary>
        /// Matches when the detection contains 90% of the element or the two regions are 0.8
        /// similar; otherwise an icon fully containing the detection matches if the centers are
        /// close. Example: centers 2 and 1 pixels apart give a squared distance of 5, below 8, so
        /// true; 2 and 2 give 8, so false.
        /// </summary>
        private static bool HaveSimilarPosition(CvElementData cvEl, WebElementData el)
        {
            if (cvEl.AbsoluteRegion.Contains(el.AbsoluteRegion, 0.9) || 
                el.AbsoluteRegion.IsSimilar(cvEl.AbsoluteRegion, 0.8))
            {
                return true;
            }

            if (el.IsIcon() && el.AbsoluteRegion.Contains(cvEl.AbsoluteRegion, 1))
            {
                var elCenter = el.AbsoluteRegion.Center();
                var cvCenter = cvEl.AbsoluteRegion.Center();
                if (elCenter.SquareDistanceTo(cvCenter) < 8)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects an icon as a radio or checkbox when no checkable or selectable parent is found,
        /// using a second condition on parents more than three times the icon's height. Also
        /// rejects a label as combo or grid when its single input child is a radio or checkbox.
        /// </summary>
        private static bool IsValidCandidateForCv(DOMCache cache, WebElementData element, UIElementType cvElType)
        {
            if ((cvElType == UIElementType.RadioButton || cvElType == UIElementType.CheckBox) && element.IsIcon())
            {
                // checkable and selectable are often on parent - this will help remove some additional CV outputs
                if (cache.FindParent(element, e => e.HasFeature(DOMFeatures.Checkable | DOMFeatures.Selectable), e => e.AbsoluteRegion.Height > element.AbsoluteRegion.Height * 3) == null)
                {
                    return false;
                }
            }

            if ((cvElType == UIElementType.ComboBox || cvElType == UIElementType.DataGrid) && element.IsLabelByTag())
            {
                var child = cache.GetChildren(element, e => e.IsInputElement()).SingleOrDefaultSafe();
                if (child != null && (child.ElementType == UIElementType.RadioButton || child.ElementType == UIElementType.CheckBox))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Types visible unknown area, input or image elements by reusing an element definition of
        /// the same exact size whose type equals this element's own definition type.
        /// </summary>
        private static void FillElementTypeByElementDefinition(DOMCache cache, AnalysisRequest request)
        {
            if (cache.ElementDefinitions.IsNullOrEmpty())
                return;

            // Seed list of already typed or typed-capable elements; a new assignment is skipped if
            // any of them is a valid match for the element.
            var processedElements = cache.Elements.Where(e => e.ElementTypeSource.IsFrameworkOrPatternBased() || e.ComputedStyle.IsSlider() || e.ComputedStyle.IsArea() || e.IsInputElement() || e.IsImageElement()).ToList();
            foreach (var el in cache.Elements.Where(e => !e.IsHidden && e.ElementType == UIElementType.Unknown && (e.ComputedStyle.IsArea() || e.IsInputElement() || e.IsImageElement())))
            {
                var size = el.AbsoluteRegion.Size;
                if (!cache.ElementDefinitionsBySize.TryGetValue(size, out var elDefs))
                    continue;

                var sourceElDef = cache.GetElementDefinition(el);
                var refDef = elDefs.FirstOrDefault(d => d.ElementType == sourceElDef.ElementType);
                if (refDef == default)
                    continue;

                if (!processedElements.Any(c => c.IsValidMatch(el)))
                {
                    el.ElementType = refDef.ElementType;
                    el.ElementTypeSource = ElementTypeSource.ElementDefinition;
                    // Adding the newly typed element means later elements that match it are left
                    // untouched.
                    processedElements.Add(el);
                }
            }
        }

        private static void UpdateElementTypeIfNeeded(DOMCache cache, AnalysisRequest request)
        {
            // Only buttons that already have a main anchor element are offered a type override, so
            // this must run after anchors are filled.
            cache.Elements
                .Where(e => e.IsButtonElement() && e.MainAutoAnchor?.Anchor != null)
                .ForEach(e => e.TryOverrideElementType(cache));
        }

        /// <summary>
        /// Computes anchors for relevant elements that lack a main anchor, then copies each
        /// element's main anchor to the element it is represented by.
        /// </summary>
        private static void FillAutoAnchors(DOMCache cache, AnalysisRequest request)
        {
            cache.Elements
                .Where(e => e.MainAutoAnchor == null && IsRelevantForAutoAnchoring(e, request))
                .ForEach(e =>
                {
                    var autoAnchors = GetAutoAnchors(e, cache, request.Config);
                    e.MainAutoAnchor = autoAnchors.MainAnchor;
                    e.AutoAnchors = autoAnchors.Anchors;
                    if (e.MainAutoAnchor?.Anchor != null && !e.IsHidden)
                    {
                        // Hidden elements do not mark their anchor as used.
                        e.MainAutoAnchor.Anchor.IsUsedAsAnchor = true;
                    }
                });

            // Runs after the first pass so represented-by targets inherit anchors computed just
            // above; a target that already has a main anchor keeps it.
            cache.Elements.Where(e => e.IsRepresentedBy != null && e.MainAutoAnchor != null)
                .ForEach(e =>
                {
                    var value = e.IsRepresentedBy;
                    if (value.MainAutoAnchor != null)
                        return;

                    value.MainAutoAnchor = e.MainAutoAnchor;
                });
        }

        /// <summary>
        /// Same anchoring as above, limited to group elements flagged as groups and without a main
        /// anchor.
        /// </summary>
        private static void FillAutoAnchorsForGroups(DOMCache cache, DOMExtractorConfig config)
        {
            cache.Elements.Where(e => e.MainAutoAnchor == null && e.ElementType == UIElementType.Group && e.IsGroup)
                .ForEach(e =>
                {
                    var autoAnchors = GetAutoAnchors(e, cache, config);
                    e.MainAutoAnchor = autoAnchors.MainAnchor;
                    e.AutoAnchors = autoAnchors.Anchors;
                    if (e.MainAutoAnchor?.Anchor != null && !e.IsHidden)
                    {
                        e.MainAutoAnchor.Anchor.IsUsedAsAnchor = true;
                    }
                });
        }

        /// <summary>
        /// Climbs from the element itself through its parents and returns the first label-tag
        /// element found; the element itself qualifies if it is a label.
        /// </summary>
        private static bool TryGetLabelForRadioOrCheckbox(WebElementData element, DOMCache cache, out WebElementData label)
        {
            label = default;
            for (var parent = element; parent != null; cache.TryGetParent(parent, out parent))
            {
                // An ancestor holding another visible input ends the search, so a label shared
                // with a different control is not claimed.
                if (parent != element)
                {
                    // we don't want a label which is needed for another element
                    if (cache.GetChildren(parent, f => f.IsInputElement() && !f.IsHidden && f != element).Any()) 
                    { 
                        break; 
                    }
                }

                if (parent.IsLabelByTag())
                {
                    label = parent;
                    return true;
                }
            }

            // Reached only when no label was found, so the result is false here.
            return label != default;
        }
    }
}
