/*
 * WPF designer for the SAP click-picture activity, which is marked for the WinGui framework. It
 * runs the SAP check after building its XAML and forwards library operations to TargetSelector. It
 * also exposes that control to callers through ISAPActivityTargetControl.
 */
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Platform.ObjectLibrary;

// ReSharper disable once CheckNamespace
namespace UiPath.Core.Activities.Design.SAP;

[SapSupportedFrameworkAttribute(SapSupportedFramework.WinGui)]
public partial class ClickPictureOnScreenDesigner : IActivityDesigner2, ISAPActivityTargetControl
{
    public ClickPictureOnScreenDesigner()
    {
        InitializeComponent();
        // This runs after InitializeComponent, which assigns the named XAML elements such as
        // TargetSelector.
        this.EnsureSapCheck();
    }

    public Task RefreshLibraryContent()
    {
        return TargetSelector.RefreshLibraryContent();
    }

    /// <summary>
    /// Implements <see cref="IActivityDesigner.AddToLibrary"/>.
    /// </summary>
    public Task AddToLibrary()
    {
        return TargetSelector.AddToLibrary();
    }

    /// <summary>
    /// Implements <see cref="IActivityDesigner.UnlinkFromLibrary"/>.
    /// </summary>
    public Task UnlinkFromLibrary()
    {
        return TargetSelector.UnlinkFromLibrary();
    }

    /// <summary>
    /// This returns null if read before InitializeComponent has run.
    /// </summary>
    public BaseTargetControl TargetControl => TargetSelector;
}
