/*
 * Chooses whether a key is handled on key down or on key up.
 */
namespace UiPath.Shared.Activities.Design
{
    internal enum KeyHandlingMode
    {
        Down,
        Up,
    }
}
