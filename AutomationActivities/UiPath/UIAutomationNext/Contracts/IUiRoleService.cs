using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Tells what kind of control a UI element is from its role.
/// </summary>
internal interface IUiRoleService
{
    Task<UIElementType> GetElementTypeAsync(IUiNodeX node);
}
