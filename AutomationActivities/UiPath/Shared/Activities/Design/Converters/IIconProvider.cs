/*
 * Fetches icon bytes from a URL and supplies a default vector icon.
 */
using System.Windows.Media;

namespace UiPath.Shared.Activities.Design.Converters
{
    internal interface IIconProvider
    {
        byte[] DownloadIcon(string iconUrl);

        DrawingImage GetDefaultIcon();
    }
}
