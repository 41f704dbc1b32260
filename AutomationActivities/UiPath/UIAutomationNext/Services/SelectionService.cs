using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// What the selection screens read of the indicated application, over the driver's services:
    /// nodes, their selectors and texts, captures of the screen and what OCR and computer vision
    /// find on them.
    /// </summary>
    internal class SelectionService : ISelectionService
    {
        /// <summary>How long, in milliseconds, a search from a node waits at design time.</summary>
        private const int DesignTimeTimeout = 1000;

        /// <summary>The methods that read an element's text, in the order they are tried.</summary>
        private static readonly GetTextMethod[] s_textMethods = { GetTextMethod.Visible, GetTextMethod.Native, GetTextMethod.Accessibility, GetTextMethod.FullText };

        private static readonly Dictionary<string, UiNodeAttribute[]> s_textAttributesByTag = new(StringComparer.OrdinalIgnoreCase)
        {
            { "ctrl", new[] { UiNodeAttribute.Text, UiNodeAttribute.ActiveAccessibilityName } },
            { "webctrl", new[] { UiNodeAttribute.HtmlVisibleInnerText, UiNodeAttribute.ActiveAccessibilityName } },
        };

        private static readonly Dictionary<string, UiNodeAttribute[]> s_fuzzyAttributesByTag = new(StringComparer.OrdinalIgnoreCase)
        {
            { "ctrl", new[] { UiNodeAttribute.Role, UiNodeAttribute.ActiveAccessibilityName, UiNodeAttribute.AutomationId } },
            { "webctrl", new[] { UiNodeAttribute.HtmlTag, UiNodeAttribute.AriaRole, UiNodeAttribute.ActiveAccessibilityName } },
            { "uia", new[] { UiNodeAttribute.Role, UiNodeAttribute.Name, UiNodeAttribute.AutomationId } },
            { "java", new[] { UiNodeAttribute.Role, UiNodeAttribute.Name } },
        };

        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly ISelectorService _selectorService;
        private readonly IUiRoleService _uiRoleService;
        private readonly IImageService _imageService;
        private readonly IOcrService _ocrService;
        private readonly ICVRuntimeService _cvRuntimeService;

        public SelectionService(IDriverService driverService, IDriverAsyncService driverAsyncService, ISelectorService selectorService,
            IUiRoleService uiRoleService, IImageService imageService, IOcrService ocrService, ICVRuntimeService cvRuntimeService)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _selectorService = selectorService;
            _uiRoleService = uiRoleService;
            _imageService = imageService;
            _ocrService = ocrService;
            _cvRuntimeService = cvRuntimeService;
        }

        /// <summary>A portable project runs on .NET 5 or later, where only web applications are automated.</summary>
        private static bool IsPortableProject => Environment.Version.Major >= 5;

        public Rectangle? GetPosition(IUiNodeX node) => _driverService.GetPositionWithRetry(node);

        public Rectangle? GetPositionSlim(IUiNodeX node) => _driverService.GetPosition(node);

        public Bitmap GetScreenshot(Rectangle screenArea) => _imageService.GetScreenshot(screenArea);

        public bool TryCreateSelector(string selector, out SelectorModel model) => _selectorService.TryCreate(selector, out model);

        /// <summary>Null for a text that is no selector.</summary>
        public SelectorModel GetFuzzySelector(string fuzzySelector) =>
            _selectorService.TryCreate(fuzzySelector, out _) ? _selectorService.ToFuzzySelector(fuzzySelector) : null;

        public Task<ScrapeResultModel> ScrapeAsync(Image image, CancellationToken token) => _ocrService.ScrapeAsync(image, token);

        /// <summary>
        /// The driver's native scrape of the application, with the scrape options it recommends;
        /// the driver's result hands on its text, and no words with their areas.
        /// </summary>
        public Task<ScrapeResultModel> ScrapeNativeAsync(IUiNodeX application, CancellationToken token) => Task.Run(() =>
        {
            var node = application.AsDriver();
            var result = node.Scrape(node.GetRecommendedScrapeOptions(null));
            token.ThrowIfCancellationRequested();
            return result == null ? null : new ScrapeResultModel(result.text, new List<WordInfoModel>());
        }, token);

        /// <summary>
        /// The share of pixels that are the same in both images; images of different sizes are not alike.
        /// </summary>
        public double CompareImages(Bitmap first, Bitmap second)
        {
            if (first == null || second == null || first.Size != second.Size)
            {
                return 0;
            }

            var firstPixels = ReadPixels(first);
            var secondPixels = ReadPixels(second);
            var same = firstPixels.Where((pixel, i) => pixel == secondPixels[i]).Count();
            return firstPixels.Length == 0 ? 1 : (double)same / firstPixels.Length;
        }

        public IUiNodeX GetParent(IUiNodeX node) => _driverService.GetParent(node);

        public UIElementType GetUIElementType(IUiNodeX node) => _uiRoleService.GetElementTypeAsync(node).GetAwaiter().GetResult();

        public async Task<IEnumerable<IUiNodeX>> GetDescendantsAsync(IUiNodeX parent, string partialSelector, CancellationToken token) =>
            await _driverAsyncService.GetDescendantsAsync(parent, partialSelector, 0, token);

        public void SetDesignTimeTimeout(IUiNodeX node) => _driverService.SetTimeout(node, DesignTimeTimeout);

        public Task<T> GetAttributeAsync<T>(IUiNodeX node, UiNodeAttribute attribute) => _driverAsyncService.GetAttributeAsync<T>(node, attribute);

        public Task<int> GetIntAttributeAsync(IUiNodeX node, UiNodeAttribute attribute) => _driverAsyncService.GetValueAsync<int>(node, attribute);

        public Task<string> GetAttributeAsync(IUiNodeX node, UiNodeAttribute attribute) => _driverAsyncService.GetValueAsync<string>(node, attribute);

        /// <summary>
        /// The activities named as the actions that the driver tells the element supports; null,
        /// which any activity takes, for an element with no node or none of whose actions names one.
        /// </summary>
        public Task<SelectionActivityType[]> GetSupportedActivityTypesAsync(IDescriptorElement element) => Task.Run(() =>
        {
            if ((element as ITargetDescriptorElement)?.NodeX?.AsDriver() is not { } node)
            {
                return null;
            }

            var types = node.GetSupportedActions()
                .Select(action => Enum.TryParse<SelectionActivityType>(action.ToString(), true, out var type) ? type : SelectionActivityType.None)
                .Where(type => type != SelectionActivityType.None)
                .Distinct()
                .ToArray();
            return types.Length == 0 ? null : types;
        });

        public Task<bool> AreEqualAsync(IUiNodeX node, IUiNodeX otherNode) => _driverAsyncService.AreEqualAsync(node, otherNode);

        /// <summary>
        /// The driver finds, at the centre of the indicated node, the element that serves the
        /// activity's purpose (the list of an item, the box of a check); the node itself when the
        /// activity has no such purpose or nothing is found.
        /// </summary>
        public async Task<IUiNodeX> InferUiNode(IUiNodeX node, SelectionActivityType activityType, CancellationToken token)
        {
            var purpose = activityType switch
            {
                SelectionActivityType.GetText => SelectionElementPurpose.GetText,
                SelectionActivityType.SelectItem => SelectionElementPurpose.SelectItem,
                SelectionActivityType.Check or SelectionActivityType.CheckState or SelectionActivityType.NCheck or SelectionActivityType.NCheckState => SelectionElementPurpose.Check,
                _ => SelectionElementPurpose.Default,
            };
            if (purpose == SelectionElementPurpose.Default || await _driverAsyncService.GetPositionAsync(node, token) is not { } region)
            {
                return node;
            }

            return await _driverAsyncService.FromRelativePositionAsync(node, region.Width / 2, region.Height / 2, purpose) ?? node;
        }

        public async Task<SelectorModel> GetSelectorAsync(IUiNodeX node) =>
            _selectorService.Create(await _driverAsyncService.GetSelectorSafeAsync(node));

        public bool IsValidApplication(SelectorModel selector) =>
            !IsPortableProject || _selectorService.GetBrowserType(selector) != NBrowserType.None;

        public bool IsRemoteDesktopOrApplication(SelectorModel selector) => _selectorService.IsRemoteDesktopOrApplication(selector?.AsText);

        public Task<bool> IsMDIChildAsync(IUiNodeX node) => _driverAsyncService.GetValueAsync<bool>(node, UiNodeAttribute.IsMDIChild);

        /// <summary>
        /// The scope is the selector's first tag, its application window; an MDI child's own
        /// window, the window tag that follows it, joins the scope.
        /// </summary>
        public ScopedSelectorModel GetScopedSelector(SelectorModel selector, bool isMDIChild)
        {
            if (selector == null || selector.Tags.Count == 0)
            {
                return null;
            }

            var scopeCount = isMDIChild && selector.Tags.Count > 1 && _selectorService.IsTopLevel(selector.Tags[1]) ? 2 : 1;

            return new ScopedSelectorModel
            {
                ScopeSelector = new SelectorModel(selector.Tags.Take(scopeCount)),
                Selector = new SelectorModel(selector.Tags.Skip(scopeCount)),
            };
        }

        public Task<UIElementType> GetUIElementTypeAsync(IUiNodeX node) => _uiRoleService.GetElementTypeAsync(node);

        public TargetSearchSteps GetSearchSteps(SelectionActivityType activityType, TargetType targetType, bool isTarget) =>
            TargetSearchStepHelper.GetSearchSteps(activityType, targetType, isTarget);

        public Task<Rectangle?> GetPositionAsync(IUiNodeX node) => _driverAsyncService.GetPositionAsync(node);

        public Task<Rectangle?> GetClientPositionAsync(IUiNodeX node) => _driverAsyncService.GetClientPositionAsync(node);

        public bool IsSilverlight(string selector) =>
            TryCreateSelector(selector, out var model) && model.Tags.Any(t => string.Equals(t.Tag, UiSubsystem.Silverlight, StringComparison.OrdinalIgnoreCase));

        public bool IsExcel(string selector) =>
            _selectorService.TryGetApp(selector, out var app) && DriverApplicationService.IsExcelExe(app);

        public Task<ISelectItemInfo> GetSelectItemInfoAsync(IUiNodeX node) => _driverAsyncService.GetSelectItemInfoAsync(node, true);

        /// <summary>The events that the driver lists in the element's attribute, as an array or one per line.</summary>
        public Task<string[]> GetNativeEventsAsync(IUiNodeX node) => Task.Run(() => node.AsDriver().Get(UiNodeAttribute.From("nativeevents")) switch
        {
            string[] events => events,
            object[] events => events.Select(Convert.ToString).ToArray(),
            string events => events.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries),
            _ => new string[0],
        });

        public Task<bool> IsAttributeSupportedAsync(IUiNodeX node, UiNodeAttribute attribute) => Task.Run(() => node.AsDriver().HasAttribute(attribute));

        public Task<CVRuntimeCache> GetComputerVisionResultAsync(CVRuntimeRequest request, CancellationToken token) =>
            Required(_cvRuntimeService).GetAsync(request, token);

        /// <summary>
        /// The result's element in the target's region of its window; the region on the screen
        /// stands in for a target that has no region in its window.
        /// </summary>
        public CvElementInfo GetCvElementInfo(CVRuntimeCache cvResult, Rectangle absoluteRegion, Rectangle designTimeRegion) =>
            cvResult?.GetCvElementInfo(designTimeRegion.IsEmpty ? absoluteRegion : designTimeRegion)?.CVElement;

        /// <summary>
        /// The first text that the request's enforced method, or else one of the text methods in
        /// turn, reads and the request's filter takes; null when none does.
        /// </summary>
        public async Task<IGetTextResult> GetTextAsync(GetTextRequest request, CancellationToken token)
        {
            var methods = request.EnforcedMethod is GetTextMethod.None or GetTextMethod.Default ? s_textMethods : new[] { request.EnforcedMethod };
            foreach (var method in methods)
            {
                var texts = await _driverAsyncService.GetTextAsync(new[] { request.NodeX }, method, token);
                if (texts.TryGetValue(request.NodeX, out var text) && !string.IsNullOrWhiteSpace(text) && (request.TextFilteringFunc?.Invoke(text) ?? true))
                {
                    return new GetTextResult(text, method);
                }
            }

            return null;
        }

        public IEnumerable<UiNodeAttribute> GetFuzzySelectorAttributes(string tag) =>
            tag != null && s_fuzzyAttributesByTag.TryGetValue(tag, out var attributes) ? attributes : Enumerable.Empty<UiNodeAttribute>();

        public IEnumerable<UiNodeAttribute> GetTextAttributes(string tag) =>
            tag != null && s_textAttributesByTag.TryGetValue(tag, out var attributes) ? attributes : Enumerable.Empty<UiNodeAttribute>();

        public SelectorModel AddFuzzyChecks(SelectorModel fuzzySelector, GetTextMethod textMethod, string text) =>
            string.IsNullOrWhiteSpace(text) ? fuzzySelector : _selectorService.UpdateFuzzyChecks(fuzzySelector, textMethod, text);

        public Task<string> GetFriendlyNameAsync(IUiNodeX node) => Task.Run(() => node.AsDriver().GetFriendlyName());

        private static T Required<T>(T service) where T : class =>
            service ?? throw new NotSupportedException($"No {typeof(T).Name} is registered.");

        private static int[] ReadPixels(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var pixels = new int[bitmap.Width * bitmap.Height];
                for (var row = 0; row < bitmap.Height; row++)
                {
                    Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * bitmap.Width, bitmap.Width);
                }

                return pixels;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
