/*
 * Maps each kind of persisted data to a folder. The PersistenceFolder attribute on each member
 * gives a folder name and a base folder: Debug holds detections, classifier data, screenshots and
 * predictions. Cache holds mappings, execution data, config and history. Root holds errors,
 * settings and authentication.
 */
using UiPath.Semantic.Activities.Attributes;

namespace UiPath.Semantic.Activities.Enums;

internal enum PersistenceFolderType
{
    [PersistenceFolder(".detections", PersistenceBaseFolder.Debug)]
    Detection,

    [PersistenceFolder(".classifier", PersistenceBaseFolder.Debug)]
    Classifier,

    [PersistenceFolder(".screenshots", PersistenceBaseFolder.Debug)]
    Screenshot,

    [PersistenceFolder(".predictions", PersistenceBaseFolder.Debug)]
    PredictedSchemaMatching,

    [PersistenceFolder(".matching", PersistenceBaseFolder.Cache)]
    UserMappings,

    [PersistenceFolder(".execution", PersistenceBaseFolder.Cache)]
    Execution,

    [PersistenceFolder(".config", PersistenceBaseFolder.Cache)]
    ConfigData,

    /// <summary>
    /// The verbatim string's backslash makes this a subfolder of ".config", under the same Cache
    /// base as ConfigData.
    /// </summary>
    [PersistenceFolder(@".config\.extractdata", PersistenceBaseFolder.Cache)]
    ExtractDataConfig,

    [PersistenceFolder(".errors", PersistenceBaseFolder.Root)]
    Errors,

    [PersistenceFolder(".settings", PersistenceBaseFolder.Root)]
    UserSettings,

    [PersistenceFolder(".auth", PersistenceBaseFolder.Root)]
    Auth,

    [PersistenceFolder(".googleAuth", PersistenceBaseFolder.Root)]
    GoogleAuthentication,

    /// <summary>
    /// ValueMatching is the only member here with no PersistenceFolder attribute.
    /// </summary>
    ValueMatching,
    [PersistenceFolder(".history", PersistenceBaseFolder.Cache)] History
}
