// Stand-in for ActiproSoftware.Windows.Themes.AssetResourceKeys of a third-party WPF suite: the keys
// of the brushes that its windows are drawn with.
using System.Windows;

namespace ActiproSoftware.Windows.Themes;

public static class AssetResourceKeys
{
    public static readonly ComponentResourceKey WindowBackgroundNormalBrushKey = new(typeof(AssetResourceKeys), nameof(WindowBackgroundNormalBrushKey));
    public static readonly ComponentResourceKey WindowBorderActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowBorderActiveBrushKey));
    public static readonly ComponentResourceKey WindowBorderInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowBorderInactiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderBottomActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderBottomActiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderBottomInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderBottomInactiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderLeftActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderLeftActiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderLeftInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderLeftInactiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderRightActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderRightActiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderRightInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderRightInactiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderTopActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderTopActiveBrushKey));
    public static readonly ComponentResourceKey WindowInnerBorderTopInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowInnerBorderTopInactiveBrushKey));
    public static readonly ComponentResourceKey WindowTitleBarBackgroundActiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowTitleBarBackgroundActiveBrushKey));
    public static readonly ComponentResourceKey WindowTitleBarBackgroundInactiveBrushKey = new(typeof(AssetResourceKeys), nameof(WindowTitleBarBackgroundInactiveBrushKey));
}
