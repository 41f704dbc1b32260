/*
 * Options for point selection: an enable flag, the point, and the text of a confirmation question.
 */
namespace UiPath.Shared.Recorder.Main
{
	using Contracts;

	internal class SelectionPointOptions
	{
		public bool Enable { get; set; }

		public IPointData Point { get; set; }

		public string ConfirmQuestion { get; set; }
	}
}
