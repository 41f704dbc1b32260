// Stand-in for the native automation driver's UiHighlightMode enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiHighlightMode
    {
        UI_HIGHLIGHT_NODE_AND_CLIPPING
    }
}
