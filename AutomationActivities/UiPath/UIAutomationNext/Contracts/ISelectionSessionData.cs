using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What one selection session keeps between the elements it builds: a cache per application
    /// window, the OCR engine, and the switches that decide when those caches are refreshed.
    /// </summary>
    internal interface ISelectionSessionData : IDisposable
    {
        ISelectionService SelectionService { get; }

        OCREngineData OCREngine { get; set; }

        /// <summary>
        /// The session selects semantic elements, whose caches are built from the semantic
        /// analysis of the application rather than refreshed from the driver.
        /// </summary>
        bool IsSemanticSelection { get; set; }

        /// <summary>
        /// The application's cache is refreshed whenever an application is added.
        /// </summary>
        bool EnableCacheRefreshOnApp { get; set; }

        /// <summary>
        /// The application's cache is refreshed whenever a target is added.
        /// </summary>
        bool EnableCacheRefreshOnTarget { get; set; }

        /// <summary>
        /// The cache of the application window, made on first use; null for no application.
        /// </summary>
        Task<IApplicationCache> GetOrAddApplicationCacheAsync(IUiNodeX application);

        /// <summary>
        /// The cache already made for this application node, or null; never makes one.
        /// </summary>
        IApplicationCache GetApplicationCache(IUiNodeX application);

        /// <summary>
        /// Works out the key of the application's cache ahead of its first use, so that a later
        /// lookup of the node finds the cache without waiting.
        /// </summary>
        Task EnsureCacheKeyAsync(IUiNodeX application);

        Task<ICreateElementResponse> CreateAsync(ICreateElementRequest request, CancellationToken token);

        Task<SelectionActivityType> InferActivityTypeAsync(ITargetDescriptorElement targetDescriptor);

        Task<string> GetImage(IApplicationCache cache, Rectangle clientPosition, TargetType targetType);

        Task<IGetTextResult> GetTextAsync(IUiNodeX nodeX, ITargetApp targetApp, UIElementType elementType, Rectangle clientRegion, CancellationToken token);
    }
}
