// Stand-in for the native automation driver's UiDataScrapingResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiDataScrapingResult
    {
        /// <summary>
        /// The extracted data, as the XML text that the driver gives back.
        /// </summary>
        string xmlData { get; }

        /// <summary>
        /// The elements that the cells of a column were read from, one a row.
        /// </summary>
        UiNode[] GetColumn(int index);
    }
}
