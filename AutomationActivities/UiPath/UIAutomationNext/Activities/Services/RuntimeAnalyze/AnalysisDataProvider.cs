/*
 * Reads and writes runtime analysis data on disk. A relative file is resolved against a root path,
 * and the JSON found there is deserialized with the shared analysis settings and unwrapped from
 * its Content. The async variant runs the same read on the thread pool. Separately, the base64
 * images of one analysis result are written as PNG files under the user's Pictures folder.
 */
using System.Diagnostics;
using System.IO;

using Newtonsoft.Json;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

#nullable enable

internal static class AnalysisDataProvider
{
	public static string? GetCollectedDataFile(string rootPath, string filePath)
	{
		// A blank argument yields null. If filePath is rooted, Combine returns it alone and
		// rootPath is ignored. GetFullPath resolves ".." segments, so root "C:\data" and file
		// "run\a.json" give "C:\data\run\a.json".
		if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(rootPath))
			return null;

		return Path.GetFullPath(Path.Combine(rootPath, filePath));
	}

	public static ActivityRuntimeCollectedData? GetCollectedData(string rootPath, string filePath)
	{
		string? dataFilePath = GetCollectedDataFile(rootPath, filePath);

		// File.Exists returns false for a null path, so blank inputs end here with null.
		if (!File.Exists(dataFilePath))
			return null;

		return JsonConvert.DeserializeObject<WrappedActivityRuntimeCollectedData>(File.ReadAllText(dataFilePath), AnalysisJsonSerializerSettings.Settings)?.Content;
	}

	public static Task<ActivityRuntimeCollectedData?> GetCollectedDataAsync(string rootPath, string filePath)
		=> Task.Run(() => GetCollectedData(rootPath, filePath));

	public static bool SaveAllImagesToLocalPath(ActivityRuntimeCollectedData collectedData, string activityResultId, out string? path)
	{
		path = null;
		// The first result with a matching Id is used. No match, a null collection or an empty
		// image array returns false, and path stays null.
		CollectedImage[]? images = collectedData?.AnalysisResult?.FirstOrDefault(ari => ari.Id == activityResultId)?.Images;
		if (images == null || images.Length <= 0)
			return false;

		var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		// Without a project id, GetTempFileName creates an empty temp file, and that file's name
		// without its extension becomes the folder name.
		path = Path.Combine(folderPath, collectedData?.RuntimeInfo?.ProjectId ?? Path.GetFileNameWithoutExtension(Path.GetTempFileName()));
		if (!Directory.Exists(path))
			Directory.CreateDirectory(path);

		foreach (var image in images.Where(i => !string.IsNullOrWhiteSpace(i.Content)))
		{
			try
			{
				// FileMode.Create overwrites an existing file for the same image id.
				using var file = new FileStream(Path.Combine(path, $"{image.Id}.png"), FileMode.Create);
				using var stream = new MemoryStream(Convert.FromBase64String(image.Content));
				stream.CopyTo(file);
			}
			catch (Exception e)
			{
				// Invalid base64 or an IO error is traced, and the loop goes on to the next image.
				e.Trace(TraceEventType.Error);
			}
		}

		// True is returned once matching images exist, even if no file was written.
		return true;
	}
}
