namespace UiPath.UIAutomationNext.Models
{
	/// <summary>
	/// The document that an Acrobat window shows, as the driver reads it from the window: its file
	/// and the index of the first page in view.
	/// </summary>
	internal class AcrobatDocumentFileInfo
	{
		public string FilePath { get; set; }

		public int? PageStartIndex { get; set; }

		public override string ToString()
		{
			return $"{nameof(FilePath)}: {FilePath}, {nameof(PageStartIndex)}: {PageStartIndex}";
		}
	}
}
