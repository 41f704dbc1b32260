namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// The file system as the services use it. The Try methods report a failure by their result
	/// instead of throwing.
	/// </summary>
	internal interface IFileSystemService
	{
		bool FileExists(string path);

		bool DirectoryExists(string path);

		void CreateDirectory(string path);

		/// <summary>
		/// The name of a file in the temporary folder, made from the format with a unique part in
		/// place of {0}; when create is set, the empty file is created.
		/// </summary>
		string GetTempFileName(string format, bool create);

		/// <summary>
		/// The file name of the path; null when the path is not a valid one.
		/// </summary>
		string GetFileNameSafe(string path);

		bool TryReadAllText(string path, out string text);

		bool TryWriteAllText(string path, string text);

		bool TryWriteAllBytes(string path, byte[] bytes);

		bool TryGetFiles(string path, string searchPattern, out string[] files);

		bool TryDeleteFile(string path);

		bool TryDeleteDirectory(string path, bool recursive);
	}
}
