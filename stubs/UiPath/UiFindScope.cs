// Stand-in for the native automation driver's UiFindScope enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiFindScope
    {
        /// <summary>
        /// Every level below the node.
        /// </summary>
        Descendants
    }
}
