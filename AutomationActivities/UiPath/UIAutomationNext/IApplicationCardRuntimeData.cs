namespace UiPath.UIAutomationNext
{
	/// <summary>
	/// Runtime state of an attached application card.
	/// </summary>
	internal interface IApplicationCardRuntimeData
	{
		Contracts.IAttachedWindow MainWindow { get; }

		string LiveSelector { get; }

		Contracts.ITargetApp TargetApplication { get; }

		Enums.NInteractionMode InteractionMode { get; }

		Contracts.IApplicationWindowCache ApplicationWindowCache { get; }

		Enums.NAppAttachMode AttachMode { get; }

		bool EnableFuzzyTitle { get; }

		/// <summary>
		/// Typed as object, so callers have to cast it to the UIA context type they expect.
		/// </summary>
		object ExistingUIAContext { get; }

		Contracts.IUiNodeX TopParent { get; }

		/// <summary>The scope identifier of the card, by which its activities find it.</summary>
		string Identifier { get; }

		string DisplayName { get; }

		bool IsBackgroundMode { get; }

		bool IsCloseEnabled { get; }

		Enums.NHealingAgentBehavior HealingAgentBehavior { get; }

		/// <summary>
		/// The display scale of the card's window when it was attached; null when not known.
		/// </summary>
		double? ScaleFactor { get; }
	}
}
