/*
 * Describes an application on screen by its target app, node, windows and combined area. Its
 * Region and its Contains test both read CombinedArea, so both report nothing until that area is
 * assigned.
 */
using System.Drawing;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext
{
    internal class ApplicationDescriptorElement : IApplicationDescriptorElement
    {
        public ApplicationDescriptorElement(ITargetApp targetApp)
        {
            Application = targetApp;
        }

        public RectangleF Region
        {
            get
            {
                // No combined area yet gives an empty rectangle rather than an exception.
                if (CombinedArea == null)
                {
                    return RectangleF.Empty;
                }

                // A non-empty top-most area wins only while the setting is on; otherwise the main
                // area is used.
                if (UXSettings.EnableApplicationTopMostArea && CombinedArea.TopMostArea != RectangleF.Empty)
                {
                    return CombinedArea.TopMostArea;
                }

                return CombinedArea.MainArea;
            }
        }

        public ITargetApp Application { get; set; }

        public IUiNodeX NodeX { get; set; }

        public IApplicationWindows ApplicationWindows { get; set; }

        public CombinedArea CombinedArea { get; set; }

        public bool Contains(RectangleF toCheck)
        {
            // A missing combined area counts as not containing anything.
            return CombinedArea?.Contains(toCheck) ?? false;
        }
    }
}
