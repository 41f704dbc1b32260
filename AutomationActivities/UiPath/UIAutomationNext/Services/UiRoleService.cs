using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Reads the element's role and the attributes that its technology types it by (tag and type on
    /// the web, state, class or automation id on the desktop); a role that the technology's rules
    /// leave untyped is typed by the common roles.
    /// </summary>
    internal class UiRoleService : IUiRoleService
    {
        private readonly IDriverAsyncService _driverAsyncService;

        public UiRoleService(IDriverAsyncService driverAsyncService)
        {
            _driverAsyncService = driverAsyncService;
        }

        public async Task<UIElementType> GetElementTypeAsync(IUiNodeX node)
        {
            Task<string> Get(UiNodeAttribute attribute) => _driverAsyncService.GetValueAsync<string>(node, attribute);

            var role = await Get(UiNodeAttribute.Role);
            var type = (await _driverAsyncService.GetSubsystemAsync(node))?.ToLowerInvariant() switch
            {
                UiSubsystem.Web or UiSubsystem.Html => UiRole.GetWebUIElementType(await Get(UiNodeAttribute.HtmlTag), await Get(UiNodeAttribute.Type)),
                UiSubsystem.Win32 => UiRole.GetWin32UIElementType(role, await Get(UiNodeAttribute.ActiveAccessibilityState), await Get(UiNodeAttribute.ClassName)),
                UiSubsystem.ActiveAccessibility => UiRole.GetAAUIElementType(role, await Get(UiNodeAttribute.ActiveAccessibilityState), await Get(UiNodeAttribute.AutomationId)),
                UiSubsystem.Java => UiRole.GetJavaUIElementType(role, await Get(UiNodeAttribute.ActiveAccessibilityState)),
                UiSubsystem.Silverlight => UiRole.GetSilverlightUIElementType(role),
                UiSubsystem.UIA => UiRole.GetUIAutomationUIElementType(role, await _driverAsyncService.GetValueAsync<int>(node, UiNodeAttribute.TableRow),
                    await _driverAsyncService.GetValueAsync<int>(node, UiNodeAttribute.TableCol)),
                UiSubsystem.Sap => UiRole.GetSAPUIElementType(await Get(UiNodeAttribute.ActiveAccessibilityState), await Get(UiNodeAttribute.Type)),
                _ => UIElementType.None,
            };

            return type != UIElementType.None ? type : UiRole.GetUIElementType(role);
        }
    }
}
