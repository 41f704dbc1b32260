/*
 * Code-behind for an image-loading designer that exposes its file dialog filter.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class LoadImageDesigner
{

    /// <summary>
    /// The first entry combines every image pattern, and the later entries narrow it to one format
    /// each.
    /// </summary>
    public string ImageFilter
    {
        get
        {
            return $"{UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.ImageFilter}|*.png;*.jpg;*.jpeg;*.bmp|PNG|*.png|JPEG|*.jpg;*.jpeg|Bitmap|*.bmp";
        }
    }

    public LoadImageDesigner()
    {
        InitializeComponent();
    }
}
