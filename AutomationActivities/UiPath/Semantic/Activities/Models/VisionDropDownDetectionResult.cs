/*
 * Dropdown items found visually, with their word info and the options area on screen.
 */
using System.Drawing;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Models;

internal class VisionDropDownDetectionResult
{
    public string[] Items { get; set; }

    public IWordInfo[] WordsInfo { get; set; }

    public Rectangle OptionsAreaOnScreen { get; set; }
}
