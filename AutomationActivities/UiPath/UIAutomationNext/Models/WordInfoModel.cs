using System.Drawing;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A word that a scrape found, with its place on the screen and in the application's window.
/// </summary>
internal class WordInfoModel
{
    public WordInfoModel(string text)
    {
        Text = text;
    }

    public string Text { get; }

    /// <summary>Where the word is on the screen.</summary>
    public Rectangle AbsoluteRegion { get; set; }

    /// <summary>Where the word is in the application's window.</summary>
    public Rectangle ClientRegion { get; set; }

    /// <summary>The word's place in the window that it was scraped from.</summary>
    public Rectangle Region => ClientRegion;

    /// <summary>Moves the word's place in the window by the given offset.</summary>
    public void Offset(Point offset)
    {
        var region = ClientRegion;
        region.Offset(offset);
        ClientRegion = region;
    }
}
