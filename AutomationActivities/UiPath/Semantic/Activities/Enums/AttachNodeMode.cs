/*
 * Three attach targets numbered 0 to 2; Window is the default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum AttachNodeMode
{
    Window,
    Overlay,
    Element
}
