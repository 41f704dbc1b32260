/*
 * Holds a selection as a list of entries, one per application, each with its regular and idle
 * elements, and answers lookups across them. Lookups compare descriptors by reference, because ==
 * on interface-typed operands is reference equality, and they return the first match in insertion
 * order. Clone rebuilds the list from each entry's Clone. Remove deletes either a whole
 * application or matching elements from the application that owns them.
 */
namespace UiPath.Shared.Recorder.Main
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Design.Contracts;

	using UiPath.Shared.Recorder.Main.Contracts;

	internal class SelectionData : ISelectionData
	{
		private readonly List<SelectionApplicationData> _applications = new List<SelectionApplicationData>();

		/// <summary>
		/// The explicit interface member exposes the same list typed as the interface, while the
		/// public Selection exposes the concrete type.
		/// </summary>
		IEnumerable<ISelectionApplicationData> ISelectionData.Selection => _applications;

		public IEnumerable<SelectionApplicationData> Selection => _applications;

		public ISelectionData Clone()
		{
			var clone = new SelectionData();

			// Each entry is cloned one by one, so the copy gets its own list instead of sharing
			// this one.
			_applications.ForEach(sad => clone.AddApplication(sad.Clone() as SelectionApplicationData));

			return clone;
		}

		public bool IsEmpty => _applications.Count == 0;

		public void AddApplication(SelectionApplicationData applicationData)
		{
			_applications.Add(applicationData);
		}

		/// <summary>
		/// Does not check for an existing entry with the same application, so calling it twice adds
		/// two entries and lookups find only the first.
		/// </summary>
		public SelectionApplicationData AddApplication(IDescriptorElement application)
		{
			var applicationData = new SelectionApplicationData
			{
				Application = application
			};

			_applications.Add(applicationData);
			return applicationData;
		}

		public bool IsApplicationInSelection(IDescriptorElement application)
		{
			return _applications.Any(a => a.Application == application);
		}

		public SelectionApplicationData GetApplicationData(IDescriptorElement application)
		{
			return _applications.FirstOrDefault(a => a.Application == application);
		}

		public IElementInfo GetElementInfo(IDescriptorElement element)
		{
			foreach (var app in _applications)
			{
				// Within each application, regular elements are searched before idle ones, and
				// applications are searched in insertion order.
				var elementInfo = app.Elements.FirstOrDefault(e => e.Element == element) ??
				app.IdleElements.FirstOrDefault(e => e.Element == element) as IElementInfo;

				if (elementInfo != null)
					return elementInfo;
			}

			return null;
		}

		public SelectionApplicationData GetApplicationDataByElement(IDescriptorElement element)
		{
			return _applications.FirstOrDefault(a => a.Elements.Any(e => e.Element == element) || a.IdleElements.Any(e => e.Element == element));
		}

		public bool Remove(IDescriptorElement element)
		{
			// First treats the descriptor as an application. A match removes the whole entry, with
			// all its elements, and returns true.
			var application = _applications.FirstOrDefault(a => a.Application == element);
			if (application != null)
			{
				_applications.Remove(application);
				return true;
			}
			else
			{
				// Otherwise the descriptor must be an element of some application. If no
				// application holds it, this throws InvalidOperationException instead of returning
				// false.
				application = GetApplicationDataByElement(element);

				if (application == null)
					throw new InvalidOperationException();

				// Removes every matching element from both lists, but only in the first owning
				// application. For example, one regular match and no idle match gives 1 + 0 > 0,
				// which is true.
				return application.Elements.RemoveAll(e => e.Element == element) + application.IdleElements.RemoveAll(e => e.Element == element) > 0;
			}
		}

		public IEnumerable<IElementInfo> GetElements()
		{
			return _applications.SelectMany(app => app.Elements);
		}

		public IEnumerable<IIdleElementInfo> GetIdleElements(Func<IIdleElementInfo, bool> filter = null)
		{
			// A null filter yields all idle elements. The results are joined in application order
			// and evaluated lazily, so later changes to the lists show up in the enumeration.
			return _applications.SelectMany(app => filter is null ? app.IdleElements : app.IdleElements.Where(filter));
		}

		public SelectionApplicationData FirstOrDefault(Func<ISelectionApplicationData, bool> filter)
		{
			return _applications.FirstOrDefault(a => filter(a));
		}
	}
}
