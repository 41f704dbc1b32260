// Stand-in for the native automation driver's UiSearchResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiSearchResult
    {
        /// <summary>
        /// The nodes found, in the order of the search.
        /// </summary>
        UiNode[] Nodes { get; }
    }
}
