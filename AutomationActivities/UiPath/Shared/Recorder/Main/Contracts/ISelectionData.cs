/*
 * Contracts for a selection grouped by application. Each application entry holds its descriptor
 * plus lists of regular and idle elements, and the selection interface looks up, clones and
 * removes entries across those groups.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using System;
	using System.Collections.Generic;

	using Design.Contracts;

	internal partial interface ISelectionApplicationData
	{
		IDescriptorElement Application { get; set; }

		List<IElementInfo> Elements { get; set; }

		List<IIdleElementInfo> IdleElements { get; set; }
	}

	internal interface ISelectionData
	{
		IEnumerable<ISelectionApplicationData> Selection { get; }

		bool IsEmpty { get; }

		bool IsApplicationInSelection(IDescriptorElement application);

		ISelectionData Clone();

		IElementInfo GetElementInfo(IDescriptorElement element);

		bool Remove(IDescriptorElement element);

		IEnumerable<IElementInfo> GetElements();

		/// <summary>
		/// Defaults to null, which SelectionData treats as no filtering.
		/// </summary>
		IEnumerable<IIdleElementInfo> GetIdleElements(Func<IIdleElementInfo, bool> filter = null);

		SelectionApplicationData FirstOrDefault(Func<ISelectionApplicationData, bool> filter);
	}
}
