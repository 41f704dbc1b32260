// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow of a third-party WPF suite: a
// window whose title bar can be hidden and that names its application in the title.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon;

public class RibbonWindow : Window
{
    public static readonly DependencyProperty IsTitleBarVisibleProperty =
        DependencyProperty.Register(nameof(IsTitleBarVisible), typeof(bool), typeof(RibbonWindow), new PropertyMetadata(true));

    public bool IsTitleBarVisible
    {
        get => (bool)GetValue(IsTitleBarVisibleProperty);
        set => SetValue(IsTitleBarVisibleProperty, value);
    }

    public static readonly DependencyProperty ApplicationNameProperty =
        DependencyProperty.Register(nameof(ApplicationName), typeof(string), typeof(RibbonWindow));

    public string ApplicationName
    {
        get => (string)GetValue(ApplicationNameProperty);
        set => SetValue(ApplicationNameProperty, value);
    }
}
