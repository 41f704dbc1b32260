/*
 * Settings for an element selection session. They cover on/off switches for interaction features,
 * mode values for selection, mouse passthrough and the mouse wheel, nested point and render option
 * objects, an anchor limit, and the applications and elements that are selected beforehand.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using System.Collections.Generic;

	using Design.Contracts;

	internal interface ISelectionOptions
	{
		bool SnapWindows { get; set; }

		bool CheckOutOfViewElements { get; set; }
		bool AutoClose { get; set; }
		bool AllowEmptySelection { get; set; }
		bool AllowRightClickSelection { get; set; }
		bool EnableChangeAnchor { get; set; }
		bool EnableAddAnchor { get; set; }
		bool EnableHelper { get; set; }
		bool EnableActionPicker { get; set; }
		bool EnableIdleElementsRegionSelection { get; set; }
		bool EnableHighlightOptions { get; set; }
		bool EnableApplicationRegionSelection { get; set; }

		/// <summary>
		/// Get-only, so callers change the properties of the returned object instead of replacing
		/// it. The same holds for RenderOptions.
		/// </summary>
		SelectionPointOptions PointOptions { get; }

		SelectionRenderOptions RenderOptions { get; }

		bool IsOkCancelEmbedded { get; set; }

		bool IsSelectionSnapshotRequired { get; set; }

		bool AutoShowEdit { get; set; }

		SelectionMode SelectionMode { get; set; }

		SelectionMousePassthroughMode MousePassthroughMode { get; set; }

		SelectionMouseWheelMode MouseWheelMode { get; set; }

		SelectionElementTypes ElementTypes { get; set; }

		bool EnableRegionSelectionOnDrag { get; set; }

		bool IsOkButtonEnabled { get; set; }

		bool IsTopMostEnabled { get; set; }

		IEnumerable<IDescriptorElement> Applications { get; set; }

		IEnumerable<IElementInfo> Elements { get; set; }

		/// <summary>
		/// SelectionOptions sets this to 3 by default.
		/// </summary>
		int AnchorLimit { get; set; }

		string DefaultInformativeScreenshot { get; set; }
	}
}
