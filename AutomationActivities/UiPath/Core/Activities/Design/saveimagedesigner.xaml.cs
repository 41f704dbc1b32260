/*
 * Code-behind for an image-saving designer that supplies a file dialog filter and a default file
 * name.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class SaveImageDesigner
{
    public SaveImageDesigner()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The combined entry comes first, followed by one entry per format.
    /// </summary>
    public string ImageFilter
    {
        get
        {
            return $"{UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.ImageFilter}|*.png;*.jpg;*.jpeg;*.bmp|PNG|*.png|JPEG|*.jpg;*.jpeg|Bitmap|*.bmp";
        }
    }

    /// <summary>
    /// Joins a localized untitled label with a .png extension, which matches the PNG entry in the
    /// filter.
    /// </summary>
    public string UntitledFileName
    {
        get
        {
            return $"{UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.UntitledText}.png";
        }
    }
}
