// Stand-in for the design host's API list of feature names, as the members that need them name them.
namespace UiPath.Api.Attributes
{
    public static class FeaturesSupport
    {
        public const string CodedWorkflowsV1 = "CodedWorkflowsV1";
        public const string ExclusiveScopedActivitiesV1 = "ExclusiveScopedActivitiesV1";
        public const string LocalTriggersV1 = "LocalTriggersV1";
        public const string MigrateProjectServiceV1 = "MigrateProjectServiceV1";
        public const string MockingCapabilitiesV1 = "MockingCapabilitiesV1";
        public const string MockingCapabilitiesV2 = "MockingCapabilitiesV2";
        public const string ModernClassicSettingV1 = "ModernClassicSettingV1";
        public const string MorphingCapabilitiesV1 = "MorphingCapabilitiesV1";
        public const string ObjectRepositoryV1 = "ObjectRepositoryV1";
        public const string ObjectRepositoryV2 = "ObjectRepositoryV2";
        public const string ObjectRepositoryV3 = "ObjectRepositoryV3";
        public const string PackageBindingsV1 = "PackageBindingsV1";
        public const string PackageBindingsV2 = "PackageBindingsV2";
        public const string PackageBindingsV3 = "PackageBindingsV3";
        public const string PackageBindingsV4 = "PackageBindingsV4";
        public const string PackageBindingsV6 = "PackageBindingsV6";
        public const string PackageManagementServiceV1 = "PackageManagementServiceV1";
        public const string ProjectDependenciesV1 = "ProjectDependenciesV1";
        public const string ProjectPropertiesV1 = "ProjectPropertiesV1";
        public const string ProjectPropertiesV3 = "ProjectPropertiesV3";
        public const string ProjectPropertiesV4 = "ProjectPropertiesV4";
        public const string ProjectPropertiesV5 = "ProjectPropertiesV5";
        public const string ScopedActivitiesV1 = "ScopedActivitiesV1";
        public const string SettingsV4 = "SettingsV4";
        public const string SettingsV5 = "SettingsV5";
        public const string SyncObjectsV1 = "SyncObjectsV1";
        public const string SyncObjectsV2 = "SyncObjectsV2";
        public const string UIConnectionServiceV1 = "UIConnectionServiceV1";
        public const string VariableServiceV1 = "VariableServiceV1";
        public const string VariableServiceV2 = "VariableServiceV2";
        public const string WidgetSupportInfoServiceV1 = "WidgetSupportInfoServiceV1";
        public const string WizardsV3 = "WizardsV3";
        public const string WorkflowAnalyzerV11 = "WorkflowAnalyzerV11";
        public const string WorkflowAnalyzerV12 = "WorkflowAnalyzerV12";
        public const string WorkflowAnalyzerV16 = "WorkflowAnalyzerV16";
        public const string WorkflowAnalyzerV17 = "WorkflowAnalyzerV17";
        public const string WorkflowAnalyzerV18 = "WorkflowAnalyzerV18";
        public const string WorkflowAnalyzerV19 = "WorkflowAnalyzerV19";
        public const string WorkflowAnalyzerV4 = "WorkflowAnalyzerV4";
        public const string WorkflowAnalyzerV6 = "WorkflowAnalyzerV6";
        public const string WorkflowAnalyzerV7 = "WorkflowAnalyzerV7";
        public const string WorkflowAnalyzerV9 = "WorkflowAnalyzerV9";
        public const string WorkflowOperationsV1 = "WorkflowOperationsV1";
        public const string WorkflowOperationsV2 = "WorkflowOperationsV2";
        public const string WorkflowOperationsV3 = "WorkflowOperationsV3";
    }
}
