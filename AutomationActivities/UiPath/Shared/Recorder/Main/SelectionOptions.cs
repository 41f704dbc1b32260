namespace UiPath.Shared.Recorder.Main
{
	using System.Collections.Generic;

	using Design.Contracts;

	using UiPath.Shared.Recorder.Main.Contracts;

	/// <summary>
	/// Defaults: snapping, out-of-view checks, helper buttons, highlight options, snapshot, drag
	/// region selection, OK button and top-most are on. The mouse wheel is enabled, all element
	/// types are allowed and the anchor limit is 3. Every other flag starts false.
	/// </summary>
	internal class SelectionOptions : ISelectionOptions
	{
		public bool SnapWindows { get; set; } = true;

		/// <summary>
		/// Checks for visually overlapping elements without other z-order issues (ex: in Browser iframes).
		/// </summary>
		public bool CheckOutOfViewElements { get; set; } = true;

		/// <summary>
		/// Close all opened windows after a selection is made
		/// </summary>
		public bool AutoClose { get; set; }

		/// <summary>
		/// Whether to allow selections of 0 elements
		/// </summary>
		public bool AllowEmptySelection { get; set; }

		/// <summary>
		/// Whether to allow multiple selections using Control + right click
		/// </summary>
		public bool AllowRightClickSelection { get; set; }

		/// <summary>
		/// Whether to allow anchor changing
		/// </summary>
		public bool EnableChangeAnchor { get; set; }

		public bool EnableAddAnchor { get; set; }

		/// <summary>
		/// Whether to enable the anchor helper buttons
		/// </summary>
		public bool EnableHelper { get; set; } = true;

		/// <summary>
		/// Whether to enable Anchor/Highlight action picker
		/// </summary>
		public bool EnableActionPicker { get; set; }

		/// <summary>
		/// Whether to enable selection of elements which are not Target, Anchor nor Context Anchor.
		/// </summary>
		public bool EnableIdleElementsRegionSelection { get; set; }

		/// <summary>
		/// Whether to show highlight options dialog when highlighting an element
		/// </summary>
		public bool EnableHighlightOptions { get; set; } = true;

		public bool EnableApplicationRegionSelection { get; set; }

		/// <summary>
		/// PointOptions and RenderOptions are created once per instance and have no setter. Change
		/// their members instead of replacing them.
		/// </summary>
		public SelectionPointOptions PointOptions { get; } = new SelectionPointOptions();

		public SelectionRenderOptions RenderOptions { get; } = new SelectionRenderOptions();

		public bool IsOkCancelEmbedded { get; set; }

		public bool IsSelectionSnapshotRequired { get; set; } = true;

		public bool AutoShowEdit { get; set; }

		public SelectionMode SelectionMode { get; set; }

		public SelectionMousePassthroughMode MousePassthroughMode { get; set; }

		public SelectionMouseWheelMode MouseWheelMode { get; set; } = SelectionMouseWheelMode.Enabled;

		public SelectionElementTypes ElementTypes { get; set; } = SelectionElementTypes.All;

		public bool EnableRegionSelectionOnDrag { get; set; } = true;

		public bool IsOkButtonEnabled { get; set; } = true;

		public bool IsTopMostEnabled { get; set; } = true;

		/// <summary>
		/// Applications and Elements start null until a caller sets them.
		/// </summary>
		public IEnumerable<IDescriptorElement> Applications { get; set; }

		public IEnumerable<IElementInfo> Elements { get; set; }

		public int AnchorLimit { get; set; } = 3;

		public string DefaultInformativeScreenshot { get; set; }
	}
}
