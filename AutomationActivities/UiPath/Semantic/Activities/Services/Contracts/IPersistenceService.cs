using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IPersistenceService
{
    /// <summary>
    /// One overload takes no folder type and the other picks the folder by type.
    /// </summary>
    string GetFolderPath();
    string GetFolderPath(PersistenceFolderType folderType);
    Task<string> SaveSchemaAsync(Schema schema, string suffix = null);
    Task<string> SaveClassifierAsync(string contentType, double performance);
    /// <summary>
    /// Save, clear and get of a user classification all take the same source and target schema
    /// pair.
    /// </summary>
    Task SaveUserClassificationAsync(Schema source, Schema target, DetectionTypeData classification, CancellationToken token);
    Task ClearUserClassificationAsync(Schema source, Schema target, CancellationToken token);
    Task<DetectionTypeData> GetUserClassificationAsync(Schema source, Schema target, CancellationToken token);
    Task<string> SaveServerSchemaMatchingAsync(SchemaMatching matching, CancellationToken token);
    Task<string> SaveUserSchemaMatchingAsync(SchemaMatching matching, CancellationToken token);
    /// <summary>
    /// The user matching is looked up by the same source and target pair that the other matching
    /// reads take.
    /// </summary>
    Task<SchemaMatching> GetUserSchemaMatchingAsync(Schema source, Schema target, CancellationToken token);
    Task SaveUserQueryMatchingAsync(SchemaMatching matching, CancellationToken token);
    Task<SchemaMatching> GetUserMatchingQueryAsync(Schema source, Schema target, CancellationToken token);
    Task<SchemaMatchingPersistence> GetPersistenceUserMatchingQueryAsync(Schema source, Schema target, CancellationToken token);
    Task FillTransformationsBySimilarityAsync(SchemaMatching matching, CancellationToken token);
    Task<string> GetValueMatchingAsync(ValueMatchingRequest request);
    Task SaveValueMatchingAsync(ValueMatchingRequest request, string result);
    /// <summary>
    /// One overload takes an Image and the other a base64 string; the prefix is optional in both.
    /// </summary>
    Task<string> SaveScreenshotAsync(Image toSave, string prefix = null);
    Task<string> SaveScreenshotAsync(string imageBase64, string prefix = null);
    Task<SourceTargetUserMapping[]> SaveUserMappingsAsync(IEnumerable<SourceTargetUserMapping> userMappings);
    Task<SourceTargetUserMapping[]> GetUserMappingsAsync(Schema source, Schema target);
    Task SaveFailedSchemaMatchingServiceAsync(string content);
    Task<UserSettings> GetUserSettingsAsync();
    Task SaveUserSettingsAsync(UserSettings settings);
    Task SaveExecutionCacheAsync(ExecutionCacheContainer cache);
    Task TryCleanExecutionCacheAsync();
    Task<ExecutionCacheContainer> GetExecutionCacheAsync(string applicationIdentifier);
    /// <summary>
    /// The token cache methods take no key.
    /// </summary>
    Task SaveTokenCacheAsync(OidcTokenCache data);
    Task<OidcTokenCache> GetTokenCacheAsync();
    Task DeleteTokenCacheAsync();
    Task<string> SaveSchemaHistoryMetadataAsync(SchemaHistoryEntry[] metadata);
    /// <summary>
    /// Unlike most members here, reading the schema history metadata is synchronous.
    /// </summary>
    SchemaHistoryEntry[] GetSchemaHistoryMetadata();
    bool DeleteSchemaHistory();
    Task<string> SaveSchemaHistoryDataAsync(Schema data);
    Task<Schema> GetSchemaHistoryDataAsync(string filePath);
    Task<bool> DeleteSchemaHistoryDataAsync(string filePath);
    /// <summary>
    /// Reading is typed and constrained to IConfigData, while saving takes any object for the same
    /// key and type.
    /// </summary>
    Task<TConfigData> GetConfigDataAsync<TConfigData>(string key, ConfigDataType type) where TConfigData : IConfigData;
    Task SaveConfigDataAsync(string key, object config, ConfigDataType type);
}
