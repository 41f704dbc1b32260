/*
 * Init-only record of per-element DOM framework flags; the shared Default instance leaves every
 * flag false and TableType at its zero value.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal record CoupaFrameworkInfo : IDOMFrameworkInfo
    {
        public static CoupaFrameworkInfo Default { get; } = new CoupaFrameworkInfo();

        public bool RequiresAdditionalClickOnSelect { get; init; }

        public bool WasProcessedAsTable { get; init; }

        public CoupaTableType TableType { get; init; }
    }
}
