// Stand-in for Xceed.Wpf.Toolkit.Zoombox.Zoombox of a third-party WPF toolkit: a zooming content
// control; the designers name its namespace only.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.Zoombox;

public class Zoombox : ContentControl
{
}
