/*
 * Bundles a pattern's metadata, match data and actions into one record.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal record Pattern(PatternMetaData Info,
                            PatternData Data,
                            PatternActions Actions);
}
