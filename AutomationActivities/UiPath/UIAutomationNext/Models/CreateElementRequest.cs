using System.Drawing;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
	/// <summary>
	/// What the selection session is asked to make a target or an anchor of: the picked node and
	/// its application, the kind of element, and what the pick found it by (native text, computer
	/// vision, an image region or a semantic element).
	/// </summary>
	internal class CreateElementRequest : ICreateElementRequest
	{
		public IApplicationCache ApplicationCache { get; set; }

		public IUiNodeX NodeX { get; set; }

		public IUiNodeX AppNodeX { get; set; }

		public SelectionActivityType ActivityType { get; set; }

		public SelectorStrategy Strategy { get; set; }

		public SelectorModel Selector { get; set; }

		public bool IsTarget { get; set; }

		public ITargetAnchorable OwnerTarget { get; set; }

		public TargetType TargetType { get; set; }

		public ITargetApp TargetApplication { get; set; }

		public Rectangle? ImageAbsoluteRegion { get; set; }

		public Rectangle? ImageClientRegion { get; set; }

		public UIElementType ElementType { get; set; }

		public WordInfoModel WordInfo { get; set; }

		public CvElementInfo CvElement { get; set; }

		public ISemanticElement SemanticElement { get; set; }

		public TargetSearchSteps? SearchSteps { get; set; }

		public bool EnableSelectItemDiscovery { get; set; }
	}
}
