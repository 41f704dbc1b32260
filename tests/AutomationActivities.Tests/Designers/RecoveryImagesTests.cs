using System.IO;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using Xunit;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace AutomationActivities.Tests.Designers
{
    public class RecoveryImagesTests
    {
        [Fact]
        public void ImagesOfAnAnalysisAreShownScreenshotsFirstFromTheAskedOneRoundBothWays()
        {
            var file = Path.GetTempFileName();
            // Only the images of analysis "r1" count: one application image and two screenshots.
            // The first result's image is ignored.
            File.WriteAllText(file, "{\"Content\":{\"AnalysisResult\":[{\"Id\":\"other\",\"Images\":[{\"Id\":\"x\"}]},{\"Id\":\"r1\",\"Images\":["
                + "{\"Id\":\"app\",\"IsApplication\":true,\"CollectTime\":\"BeforeRecovery\"},{\"Id\":\"s1\"},{\"Id\":\"s2\"}]}]}}");
            try
            {
                var preview = new RecoveryImagePreviewDialogViewModel(file, "r1", "s2", null);

                Assert.Equal("s2", preview.Image.Id);
                // Screenshots come first, then the application image. s2 is therefore 2 of 3, and
                // its title gives its screenshot number, 2.
                Assert.Equal(string.Format(Resources.Images_Count_Status, 2, 3), preview.StatusText);
                Assert.Equal(string.Format(Resources.Title_Display_Screenshot_Before_Recovery, 2), preview.ApplicationTile);

                preview.Next.Execute(null);
                Assert.Equal("app", preview.Image.Id);
                Assert.Equal(Resources.Title_AppImage_With_Target, preview.ApplicationTile);
                // From the last image, Next wraps to the first; Prev wraps back from the first to
                // the last.
                preview.Next.Execute(null);
                Assert.Equal("s1", preview.Image.Id);
                preview.Prev.Execute(null);
                Assert.Equal("app", preview.Image.Id);

                // A missing file yields no images rather than an exception, and Next cannot run.
                var none = new RecoveryImagePreviewDialogViewModel(file + ".missing", "r1", null, null);
                Assert.Null(none.Image);
                Assert.Equal(Resources.NoImages, none.StatusText);
                Assert.False(none.Next.CanExecute(null));
            }
            finally
            {
                // The temp file goes even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
