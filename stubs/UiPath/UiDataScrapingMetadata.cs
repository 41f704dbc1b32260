// Stand-in for the native automation driver's UiDataScrapingMetadata COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiDataScrapingMetadata
    {
        /// <summary>The element that holds the whole table of the described columns; null when none does.</summary>
        UiNode tableContainer { get; }

        /// <summary>The metadata that extracts the table's pages from the table container.</summary>
        string tableMetadata { get; }

        bool isSapWebTable { get; }
    }
}
