// Stand-in for ActiproSoftware.Windows.Themes.WindowChrome of a third-party WPF suite: the chrome of
// a themed window, attached to it, with the title bar buttons it shows and its icon.
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Themes;

public class WindowChrome : DependencyObject
{
    public static readonly DependencyProperty ChromeProperty =
        DependencyProperty.RegisterAttached("Chrome", typeof(WindowChrome), typeof(WindowChrome));

    public static WindowChrome GetChrome(Window window) => (WindowChrome)window.GetValue(ChromeProperty);

    public static void SetChrome(Window window, WindowChrome chrome) => window.SetValue(ChromeProperty, chrome);

    public bool HasTitleBar { get; set; } = true;

    public bool HasCloseButton { get; set; } = true;

    public bool HasMaximizeButton { get; set; } = true;

    public bool HasMinimizeButton { get; set; } = true;

    public ImageSource IconSource { get; set; }
}
