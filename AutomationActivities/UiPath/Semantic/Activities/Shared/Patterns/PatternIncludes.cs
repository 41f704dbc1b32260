/*
 * Holds a list of server configuration pattern keys, empty until a caller adds to it.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternIncludes
    {
        public IList<ServerConfigurationPatternsKey> Includes { get; } = new List<ServerConfigurationPatternsKey>();
    }
}
