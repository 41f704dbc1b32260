/*
 * Implements the persistence service contract without storing or reading anything. Every save or
 * delete completes at once. Apart from the Google authentication folder path, every read gives
 * null, false or the type's default, so nothing saved through it is ever returned by a later get.
 * That one path is built under the user's application data folder, and every other folder lookup
 * gives null. Callers using this implementation must treat null paths, null results and false
 * deletions as ordinary outcomes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using Environment = System.Environment;
using IPath = System.IO.Path;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Coverage tools skip this class, since it has no logic beyond fixed return values.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class PersistenceServiceNoImpl : IPersistenceService
    {
        /// <summary>
        /// The parameterless overload has no folder to offer, so any caller combining it into a
        /// path must handle null first.
        /// </summary>
        public string GetFolderPath()
        {
            return null;
        }

        /// <summary>
        /// Only the Google authentication type maps to a location, so the folder is resolved the
        /// same way whether or not anything is ever saved there.
        /// </summary>
        public string GetFolderPath(PersistenceFolderType folderType)
        {
            switch (folderType)
            {
                case PersistenceFolderType.GoogleAuthentication:
                    // Path.Combine only composes the string, giving something like the roaming
                    // AppData folder plus "UiPath Clipboard AI\.googleAuth" on Windows. The
                    // directory is not created here.
                    return IPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UiPath Clipboard AI", ".googleAuth");
                // Any other folder type falls through to null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The returned task carries a null path instead of the location of a written schema file.
        /// </summary>
        public Task<string> SaveSchemaAsync(Schema schema, string suffix = null)
            => Task.FromResult((string)null);

        public Task<string> SaveClassifierAsync(string contentType, double performance)
            => Task.FromResult((string)null);

        public Task SaveUserClassificationAsync(Schema source, Schema target, DetectionTypeData classification, CancellationToken token)
            => Task.CompletedTask;

        public Task ClearUserClassificationAsync(Schema source, Schema target, CancellationToken token)
            => Task.CompletedTask;

        /// <summary>
        /// A null classification is what a caller would see when no user choice was stored, so
        /// lookups behave as if the user never classified anything.
        /// </summary>
        public Task<DetectionTypeData> GetUserClassificationAsync(Schema source, Schema target, CancellationToken token)
            => Task.FromResult<DetectionTypeData>(null);

        public Task<string> SaveServerSchemaMatchingAsync(SchemaMatching matching, CancellationToken token)
            => Task.FromResult((string)null);

        public Task<string> SaveUserSchemaMatchingAsync(SchemaMatching matching, CancellationToken token)
            => Task.FromResult((string)null);

        public Task<SchemaMatching> GetUserSchemaMatchingAsync(Schema source, Schema target, CancellationToken token)
            => Task.FromResult<SchemaMatching>(null);

        public Task SaveUserQueryMatchingAsync(SchemaMatching matching, CancellationToken token)
            => Task.CompletedTask;

        public Task<SchemaMatching> GetUserMatchingQueryAsync(Schema source, Schema target, CancellationToken token)
            => Task.FromResult<SchemaMatching>(null);

        public Task<SchemaMatchingPersistence> GetPersistenceUserMatchingQueryAsync(Schema source, Schema target, CancellationToken token)
            => Task.FromResult<SchemaMatchingPersistence>(null);

        /// <summary>
        /// The given matching is wrapped in a completed task and returned untouched. Since the
        /// declared type is a plain Task, callers can only await it, and no transformations get
        /// filled in.
        /// </summary>
        public Task FillTransformationsBySimilarityAsync(SchemaMatching matching, CancellationToken token)
            => Task.FromResult(matching);

        public Task<string> GetValueMatchingAsync(ValueMatchingRequest request)
            => Task.FromResult((string)null);

        public Task SaveValueMatchingAsync(ValueMatchingRequest request, string result)
            => Task.CompletedTask;

        /// <summary>
        /// Neither screenshot overload writes an image; both complete with a null file path.
        /// </summary>
        public Task<string> SaveScreenshotAsync(Image toSave, string prefix = null)
            => Task.FromResult((string)null);

        public Task<string> SaveScreenshotAsync(string imageBase64, string prefix = null)
            => Task.FromResult((string)null);

        /// <summary>
        /// The result is null, not the mappings passed in, so callers cannot rely on getting back
        /// stored copies.
        /// </summary>
        public Task<SourceTargetUserMapping[]> SaveUserMappingsAsync(IEnumerable<SourceTargetUserMapping> userMappings)
            => Task.FromResult((SourceTargetUserMapping[])null);

        public Task<SourceTargetUserMapping[]> GetUserMappingsAsync(Schema source, Schema target)
            => Task.FromResult((SourceTargetUserMapping[])null);

        public Task SaveFailedSchemaMatchingServiceAsync(string content)
            => Task.CompletedTask;

        public Task<UserSettings> GetUserSettingsAsync()
            => Task.FromResult<UserSettings>(null);

        public Task SaveUserSettingsAsync(UserSettings settings)
            => Task.CompletedTask;

        public Task SaveExecutionCacheAsync(ExecutionCacheContainer cache)
            => Task.CompletedTask;

        /// <summary>
        /// Cleaning is a no-op, so there is never any cache to remove.
        /// </summary>
        public Task TryCleanExecutionCacheAsync()
            => Task.CompletedTask;

        public Task<ExecutionCacheContainer> GetExecutionCacheAsync(string applicationIdentifier)
            => Task.FromResult<ExecutionCacheContainer>(null);

        /// <summary>
        /// The token is discarded, so GetTokenCacheAsync below still returns null after a save and
        /// every session starts without a cached token.
        /// </summary>
        public Task SaveTokenCacheAsync(OidcTokenCache data)
            => Task.CompletedTask;

        public Task<OidcTokenCache> GetTokenCacheAsync()
            => Task.FromResult<OidcTokenCache>(null);

        public Task DeleteTokenCacheAsync()
            => Task.CompletedTask;

        public Task<string> SaveSchemaHistoryMetadataAsync(SchemaHistoryEntry[] metadata)
            => Task.FromResult<string>(null);

        /// <summary>
        /// Unlike the async history calls, this one is synchronous and returns null rather than an
        /// empty array.
        /// </summary>
        public SchemaHistoryEntry[] GetSchemaHistoryMetadata()
            => null;

        /// <summary>
        /// False reports that no history was deleted, which holds because none was ever written.
        /// </summary>
        public bool DeleteSchemaHistory()
            => false;

        public Task<string> SaveSchemaHistoryDataAsync(Schema data)
            => Task.FromResult<string>(null);

        public Task<Schema> GetSchemaHistoryDataAsync(string filePath)
            => Task.FromResult<Schema>(null);

        public Task<bool> DeleteSchemaHistoryDataAsync(string filePath)
            => Task.FromResult(false);

        /// <summary>
        /// For a reference type the default is null. Because IConfigData does not rule out structs,
        /// a value type would come back zero-initialised instead.
        /// </summary>
        public Task<TConfigData> GetConfigDataAsync<TConfigData>(string key, ConfigDataType type) where TConfigData : IConfigData
            => Task.FromResult(default(TConfigData));

        public Task SaveConfigDataAsync(string key, object config, ConfigDataType type)
            => Task.CompletedTask;
    }
}
