using System.Drawing;
using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// A picked element whose node and region can be replaced once it is found again.
	/// </summary>
	internal interface IRegionUpdateableDescriptorElement : IDescriptorElement
	{
		IUiNodeX NodeX { get; }

		void Update(RectangleF region);

		void Update(IUiNodeX nodeX);
	}
}
