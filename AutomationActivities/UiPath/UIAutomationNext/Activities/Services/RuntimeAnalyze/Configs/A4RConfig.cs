/*
 * Holds the Json.NET settings used for analysis data and the configuration records for retries,
 * data collection, analysis and recovery. On write, a type name is emitted only where the runtime
 * type differs from the declared type, and it is the type's full name plus its assembly's full
 * name. On read, the binder resolves that name only against a fixed list of model types. The
 * config records are init-only, and their constructors set the defaults.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Attributes;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs
{
    class AnalysisJsonSerializerSettings
    {
        /// <summary>
        /// Null properties are omitted, so unset nullable flags vanish from the JSON. Enums are
        /// written as their names rather than numbers. Reference loops are skipped instead of
        /// throwing.
        /// </summary>
        public static JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            SerializationBinder = AnalysisSerializationBinder.Default,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = new List<JsonConverter>{new Newtonsoft.Json.Converters.StringEnumConverter() }
        };

        internal class AnalysisSerializationBinder : Newtonsoft.Json.Serialization.ISerializationBinder
        {
            /// <summary>
            /// Every type that may arrive through a type name in the JSON must be listed here.
            /// Array types are listed separately, since their Name carries the brackets.
            /// </summary>
            public static Newtonsoft.Json.Serialization.ISerializationBinder Default = new AnalysisSerializationBinder(new List<Type>
                {
                    typeof(Models.CollectedImage),
                    typeof(Models.AnalysisInformation),
                    typeof(Models.ProposedTextMatchesForTargetOrAnchor),
                    typeof(Models.WrappedActivityRuntimeCollectedData),
                    typeof(Models.ActivityRuntimeCollectedData),
                    typeof(Models.NonTargetDetection),
                    typeof(Models.TargetAnchorableDtoNode),
                    typeof(Models.PopupDetection),
                    typeof(Models.AppOverDetection),
                    typeof(Models.AppOverDetectionPopup),
                    typeof(Models.NormalAppOverDetection),
                    typeof(Models.TopMostAppOverDetection),
                    typeof(Models.ApplicationIsMinimizedDetection),
                    typeof(Models.SystemUWPAppOverDetection),
                    typeof(Models.SapConfigurationDetection),
                    typeof(Models.TargetDetection),
                    typeof(API.Models.TargetAnchorableDto),
                    typeof(Models.SearchResultDto),
                    typeof(Models.SearchResultDto[]),
                    typeof(Models.ProposedSelectorsDetection),
                    typeof(Models.RunningProcessesDetection),
                    typeof(Models.RuntimeInfo),
                    typeof(TargetAnchorable),
                    typeof(Models.TargetNotFoundDetection),
                    typeof(Models.TargetSearchResultDto),
                    typeof(Models.TargetSelectorSearchResultDto),
                    typeof(Models.TargetSelectorSearchResultDto[])
                });

            private readonly IList<Type> _knownTypes;

            public AnalysisSerializationBinder(IList<Type> knownTypes)
            {
                // A null list yields a binder that resolves no type name.
                _knownTypes = knownTypes ?? new List<Type>();
            }
            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = (serializedType).Assembly.FullName;
                typeName = serializedType.FullName;
            }

            /// <summary>
            /// The assembly name is ignored, and only the type name is matched, against either the
            /// short or the full name. SingleOrDefault returns null when nothing matches and throws
            /// when two listed types share a matching name.
            /// </summary>
            public Type BindToType(string assemblyName, string typeName)
            {
                return _knownTypes.SingleOrDefault(t => t.Name == typeName || t.FullName == typeName);
            }
        }
    }

    internal record AiRobotConfiguration
    {
        public int RetryCount { get; init; }
        public DataCollectionConfig DataCollectionConfig { get; init; }
        public AnalysisConfig AnalysisConfig { get; init; }
        public RecoveryConfig RecoveryConfig { get; init; }

        /// <summary>
        /// Defaults are three retries and non-null sub-configs, so callers can read nested settings
        /// without null checks.
        /// </summary>
        public AiRobotConfiguration()
        {
            RetryCount = 3;
            DataCollectionConfig = new DataCollectionConfig();
            AnalysisConfig = new AnalysisConfig();
            RecoveryConfig = new RecoveryConfig();
        }
    }

    internal record DataCollectionConfig
    {
        /// <summary>
        /// Nullable flags keep "not set" apart from an explicit false.
        /// </summary>
        public bool? SaveLocalDump { get; init; }
        public bool? SaveCloudDump { get; init; }
        public bool? SendTelemetry { get; init; }
    }

    internal record RecoveryConfig
    {
        public bool? Enabled { get; init; }
        public A4RStrategyBaseConfig[] StrategyConfigs { get; init; }

        public RecoveryConfig()
        {
            // Starts with an empty array, so the strategy list can be enumerated without a null
            // check.
            StrategyConfigs = Array.Empty<A4RStrategyBaseConfig>();
        }
    }

    internal record AnalysisConfig
    {
        public bool? Enabled { get; init; }
        public A4RStrategyBaseConfig[] StrategyConfigs { get; init; }
        public AnalysisConfig()
        {
            StrategyConfigs = Array.Empty<A4RStrategyBaseConfig>();
        }
    }

    internal record FindTargetConfig : A4RStrategyBaseConfig;

    [A4RConfig]
    internal abstract record A4RStrategyBaseConfig
    {
        /// <summary>
        /// Unlike the other properties, Name is settable after construction.
        /// </summary>
        public string Name { get; set; }
        public bool Enabled { get; init; }


        protected A4RStrategyBaseConfig()
        {
            // A strategy counts as enabled unless its config sets Enabled to false.
            Enabled = true;
        }
    }
}
