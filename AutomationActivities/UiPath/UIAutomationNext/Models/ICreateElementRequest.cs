/*
 * Inputs for creating an element: the node, strategy, selector, target data, and optional image or
 * text details. ApplicationCache is the only property a consumer may set.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
	internal interface ICreateElementRequest
	{
		IApplicationCache ApplicationCache { get; set; }

		IUiNodeX NodeX { get; }

		SelectionActivityType ActivityType { get; }

		SelectorStrategy Strategy { get; }

		SelectorModel Selector { get; }

		bool IsTarget { get; }

		ITargetAnchorable OwnerTarget { get; }

		TargetType TargetType { get; }

		ITargetApp TargetApplication { get; }

		/// <summary>
		/// Both regions are nullable; check HasValue before reading either.
		/// </summary>
		Rectangle? ImageAbsoluteRegion { get; }

		Rectangle? ImageClientRegion { get; }

		UIElementType ElementType { get; }

		WordInfoModel WordInfo { get; }

		CvElementInfo CvElement { get; }
	}
}
