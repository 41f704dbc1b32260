// Stand-in for Xceed.Wpf.Toolkit.Core.CancelRoutedEventHandler of a third-party WPF toolkit.
namespace Xceed.Wpf.Toolkit.Core;

public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
