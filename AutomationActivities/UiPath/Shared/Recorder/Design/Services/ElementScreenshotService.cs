using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Shared.Recorder.Design.Services
{
    /// <summary>
    /// Screenshots of the selected elements: the part of the application that holds all the areas,
    /// taken from the screen in physical pixels.
    /// </summary>
    internal class ElementScreenshotService : IElementScreenshotService
    {
        private readonly IUiDpiService _uiDpiService;
        private readonly IWin32Service _win32Service;

        public ElementScreenshotService(IUiDpiService uiDpiService, IWin32Service win32Service)
        {
            _uiDpiService = uiDpiService;
            _win32Service = win32Service;
        }

        public bool IsAreaOverElement(Rectangle area, IDescriptorElement element)
        {
            // A null element never overlaps. Rectangles that only touch at an edge intersect with
            // zero size, so IsEmpty treats them as no overlap.
            return element != null && RectangleF.Intersect(area, element.Region) is var overlap && !overlap.IsEmpty;
        }

        public bool IsWindowOverElement(IntPtr windowHandle, IDescriptorElement element)
        {
            // Tests the window's area from the Win32 service against the element's region.
            return IsAreaOverElement(GetScreenshotArea(windowHandle), element);
        }

        public Image GetScreenshot(IDescriptorElement application, IEnumerable<RectangleF> areas)
        {
            if (GetScreenshotArea(application, areas) is not { } area)
            {
                return null;
            }

            // The caller owns the returned bitmap and must dispose it. GetScreenshotBase64 does
            // so.
            var image = new Bitmap(area.Width, area.Height);
            // Per-monitor awareness is held only for the copy, so the screen is read in physical
            // pixels.
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }

            return image;
        }

        public string GetScreenshotBase64(IDescriptorElement application, IEnumerable<RectangleF> areas)
        {
            using (var image = GetScreenshot(application, areas))
            using (var stream = new MemoryStream())
            {
                // The check sits inside the using because a using accepts a null image. The stream
                // is still disposed on this path.
                if (image == null)
                {
                    return null;
                }

                image.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public Rectangle GetScreenshotArea(IntPtr windowHandle)
        {
            return _win32Service.GetWindowArea(windowHandle, true);
        }

        /// <summary>
        /// The smallest rectangle that holds all the areas, within the application; null when the
        /// areas are empty or lie outside it.
        /// </summary>
        public Rectangle? GetScreenshotArea(IDescriptorElement application, IEnumerable<RectangleF> areas)
        {
            // Empty rectangles are dropped because the union would still stretch to include their
            // location, for example the origin.
            var all = areas?.Where(a => !a.IsEmpty).ToList();
            if (all == null || all.Count == 0)
            {
                return null;
            }

            // Aggregate without a seed needs at least one item, which the check above guarantees.
            var union = all.Aggregate(RectangleF.Union);
            if (application != null)
            {
                // Clipping leaves an empty rectangle when no area overlaps the application.
                union = RectangleF.Intersect(union, application.Region);
            }

            // Each value is rounded on its own, so a sub-pixel size can collapse. For example
            // (10.2, 5, 0.4, 3) gets width 0 and yields null.
            var area = Rectangle.Round(union);
            return area.Width > 0 && area.Height > 0 ? area : null;
        }
    }
}
