/*
 * Carries DOM detection state; every member has JsonIgnore, so Newtonsoft.Json serialization of an
 * instance writes none of them.
 */
using System.Collections.Concurrent;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Models
{
    internal class DOMDetectionData : IDetectionData
    {
        [JsonIgnore]
        public DOMRecoveryCache RecoveryCache { get; init; }

        [JsonIgnore]
        public DOMCVData DOMCVData { get; init; }

        [JsonIgnore] 
        public string SessionId { get; init; }

    }
}
