using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Recorder.Contracts;

/// <summary>
/// Tells what a picked element that the driver could not reach needs before it can be picked.
/// </summary>
internal interface IDriverSelectionValidationService
{
    Task<INodeValidationStatus> ValidateAsync(IUiNodeX node);
}
