/*
 * WPF designer for the SAP toolbar-button click, marked for both WinGui and WebGui. It runs the
 * SAP check on construction and gives the same TargetSelector control to ISAPActivityTargetControl
 * and to the BaseSelectDesigner override.
 */
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Platform.ObjectLibrary;

// ReSharper disable once CheckNamespace
namespace UiPath.Core.Activities.Design.SAP;

/// <summary>
/// Interaction logic for ClickToolbarButtonDesigner.xaml
/// </summary>
[SapSupportedFrameworkAttribute(SapSupportedFramework.WinGui)]
[SapSupportedFrameworkAttribute(SapSupportedFramework.WebGui)]
public partial class ClickToolbarButtonDesigner : BaseSelectDesigner, ISAPActivityTargetControl
{
    public ClickToolbarButtonDesigner()
    {
        InitializeComponent();
        this.EnsureSapCheck();
    }

    /// <summary>
    /// Both properties return the one XAML-named control.
    /// </summary>
    public BaseTargetControl TargetControl => TargetSelector;

    protected override TargetSelectorControl TargetSelectorControl => TargetSelector;
}
