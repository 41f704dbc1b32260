namespace UiPath.Studio.Activities.Api;

/// <summary>
/// The feature names that the API members require, by their versioned names; see <see cref="DesignFeatureKeys"/>.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Const values are copied into calling assemblies, so a changed DesignFeatureKeys value
    /// reaches them only after they recompile.
    /// </summary>
    public const string ActivityFactoryV4 = DesignFeatureKeys.ActivityFactoryV4;
    /// <summary>
    /// Names ending in V1 map to unversioned DesignFeatureKeys members, so the text need not end in
    /// V1.
    /// </summary>
    public const string DesignerContextMenuV1 = DesignFeatureKeys.DesignerContextMenu;
    public const string ExpressionEditorV1 = DesignFeatureKeys.ExpressionEditor;
    public const string FeatureServiceV1 = DesignFeatureKeys.FeatureService;
    public const string FormsV1 = DesignFeatureKeys.Forms;
    public const string GetExtensionStatusV1 = DesignFeatureKeys.GetExtensionStatus;
    /// <summary>
    /// The only literal here. Every other value comes from DesignFeatureKeys.
    /// </summary>
    public const string InsertCommandsV1 = "InsertCommandsV1";
    /// <summary>
    /// The lowercase v is part of the public name, which callers use exactly as spelled.
    /// </summary>
    public const string OnlineServicesConfigurationv1 = DesignFeatureKeys.OnlineServicesConfiguration;
    public const string OrchestratorApiV1 = DesignFeatureKeys.OrchestratorApi;
    public const string PackageBindingsV1 = DesignFeatureKeys.PackageBindings;
    public const string PackageBindingsV3 = DesignFeatureKeys.PackageBindingsV3;
    public const string PackageBindingsV5 = DesignFeatureKeys.PackageBindingsV5;
    public const string PackageBindingsV6 = DesignFeatureKeys.PackageBindingsV6;
    public const string PackageBindingsV7 = DesignFeatureKeys.PackageBindingsV7;
    public const string PackageManagementServiceV1 = DesignFeatureKeys.PackageManagementService;
    public const string ProjectDependenciesV1 = DesignFeatureKeys.ProjectDependencies;
    public const string SettingsV2 = DesignFeatureKeys.SettingsV2;
    public const string SettingsV3 = DesignFeatureKeys.SettingsV3;
    public const string SettingsV5 = DesignFeatureKeys.SettingsV5;
    public const string UIConnectionServiceV1 = DesignFeatureKeys.UIConnectionService;
    public const string WizardsV2 = DesignFeatureKeys.WizardsV2;
    public const string WizardsV3 = DesignFeatureKeys.WizardsV3;
    public const string WizardsV4 = DesignFeatureKeys.WizardsV4;
    public const string WizardsV6 = DesignFeatureKeys.WizardsV6;
    public const string WizardsV7 = DesignFeatureKeys.WizardsV7;
    public const string WizardsV8 = DesignFeatureKeys.WizardsV8;
}
