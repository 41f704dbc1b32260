using System.Collections.ObjectModel;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The keyboard shortcuts of a sequence, in the order they are pressed; views follow its changes.
/// </summary>
internal class ShortcutInfoList : ObservableCollection<ShortcutInfo>
{
}
