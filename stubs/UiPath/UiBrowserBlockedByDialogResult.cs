// Stand-in for the native automation driver's UiBrowserBlockedByDialogResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiBrowserBlockedByDialogResult
    {
        bool IsBlocked { get; }
    }
}
