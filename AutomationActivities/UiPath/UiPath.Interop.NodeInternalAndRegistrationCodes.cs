/*
 * Declares a COM interface, bound by its GUID, through which a UI node exposes its underlying
 * element data (HTML, accessibility, UI Automation and Java bridge), its window, process and
 * attributes, and selector-based searches from that node. It also declares three enums for
 * activation results, registration statuses and editions. Each interface member is an InternalCall
 * stub, so calls go straight through the COM object, with the marshalling attributes converting
 * BSTRs, SafeArrays and interface pointers at the boundary.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UiPath
{
/// <summary>
/// Being IUnknown-only rather than IDispatch, calls bind by vtable slot in declaration order, so
/// adding, removing or reordering members changes which native method each call reaches.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FNonExtensible)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("1D575066-3158-4A4E-B019-D4B9F12C9105")]
public interface IUiNodeInternal
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object GetHTMLElement();
    /// <summary>
    /// The element comes back as an IDispatch together with an int index; SetAccessibleData takes
    /// the same pair plus an int window handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAccessibleData([MarshalAs(UnmanagedType.IDispatch)] out object ppOutAccessibleElement, out int ppOutAccIndex);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAccessibleData([In] int nWnd, [MarshalAs(UnmanagedType.IDispatch), In] object pAccessibleElement, [In] int nAccIndex);
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetHwnd();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetProcessName();
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetProcessID();
    [MethodImpl(MethodImplOptions.InternalCall)]
    UiTechnology GetTechnology();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetHTMLInternalID();
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetHTMLInternalData([In] int nWnd, [MarshalAs(UnmanagedType.BStr), In] string pBstrHtmlID);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFriendlyName();
    /// <summary>
    /// Names and values arrive as two separate BSTR SafeArrays, each marshalled to a managed string
    /// array.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAllAttributes([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] pNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] pValues);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    UiImage SelectFromScreen([In] UiSelectionType defaultType, [In] bool bHidePreview);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetInteractiveSelectionPoint(out int pX, out int pY);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetUIAutoRuntimeId();
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetUIAutoData([MarshalAs(UnmanagedType.IUnknown)] out object ppOutUIAutoElement);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetUIAutoData([In] int nWnd, [MarshalAs(UnmanagedType.IUnknown), In] object pUIAutoElement);
    /// <summary>
    /// The context is a 64-bit long and the bridge flag is an int rather than a bool, matching the
    /// native parameter widths.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetJavaData([In] bool vbDetach, out int pVmID, out long pOutJavaCtx, out int pUseNewBridge);
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetJavaData([In] int nWnd, [In] int nVmID, [In] long pJavaCtx, int nUseNewBridge);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    UiNode FindFirstWithSelector([In] UiFindScope scope, [MarshalAs(UnmanagedType.Interface), In] UiSelector selector);
    /// <summary>
    /// The result is a SafeArray of VARIANTs marshalled to object[], so callers must cast each
    /// element themselves.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] FindAllWithSelector([In] UiFindScope scope, [MarshalAs(UnmanagedType.Interface), In] UiSelector selector);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    UiSelector GetSelectorObject([MarshalAs(UnmanagedType.Interface), In] UiNode pFrom);
}
/// <summary>
/// Success is zero and every rejection reason is negative, so a sign test separates them, except
/// Unknown, which is positive.
/// </summary>
public enum UiActivationValidity
{
    /// <summary>
    /// Takes the implicit value 0 because it is the first member.
    /// </summary>
    UI_ACTIVATION_VALIDITY_Ok,
    UI_ACTIVATION_VALIDITY_Unknown = 1,
    UI_ACTIVATION_VALIDITY_NoSuchCode = -1,
    UI_ACTIVATION_VALIDITY_MaxActivationsReached = -2,
    UI_ACTIVATION_VALIDITY_InvalidInput = -3,
    UI_ACTIVATION_VALIDITY_CodeIsBlacklisted = -4,
    UI_ACTIVATION_VALIDITY_WrongActivation = -5
}
/// <summary>
/// Values are implicit, running from 0 for UI_REG_SUCCESS up to 20 in declaration order, so
/// inserting a member renumbers every member after it.
/// </summary>
public enum UiRegStatus
{
    UI_REG_SUCCESS,
    UI_REG_INVALID_EMAIL,
    UI_REG_INVALID_CODE,
    UI_REG_INVALID_REGISTRATION,
    UI_REG_CODE_IS_EXPIRED,
    UI_REG_CANT_EXTEND_TRIAL,
    UI_REG_NOT_REGISTERED,
    UI_REG_UNLIMITED_NO_FILE,
    UI_REG_UNLIMITED_CANT_OPEN_FILE,
    UI_REG_UNLIMITED_CANT_READ,
    UI_REG_UNLIMITED_CORRUPT_FILE,
    UI_REG_OUT_OF_MEMORY,
    UI_REG_REGISTRY_KEY_NOT_FOUND,
    UI_REG_REGISTRY_VALUE_NOT_FOUND,
    UI_REG_REGISTRY_VALUE_UNEXPECTED_FORMAT,
    UI_REG_REGISTRY_INVALID_KEY,
    UI_REG_REGISTRY_NO_ACCESS,
    UI_REG_CRYPTO_LOAD_LIBRARY,
    UI_REG_CRYPTO_LOAD_FUNCTIONS,
    UI_REG_GET_BUILD_DATE,
    UI_REG_GET_MOD_HANDLE
}
/// <summary>
/// Values are implicit, from 0 for UI_SKU_COMMUNITY to 14 for UI_SKU_ROBOTICS_ENTERPRISE, so member
/// order fixes each numeric code.
/// </summary>
public enum UiSku
{
    UI_SKU_COMMUNITY,
    UI_SKU_WEB_AUTO,
    UI_SKU_DESKTOP_AUTO,
    UI_SKU_LEGACY_SYSTEMS,
    UI_SKU_APP_INTEGRATION,
    UI_SKU_ENTERPRISE,
    UI_SKU_TRIAL,
    UI_SKU_SDK_SCREEN_SCRAPING,
    UI_SKU_SDK_GUI_AUTOMATION,
    UI_SKU_SDK_APP_INTEGRATION,
    UI_SKU_DESKTOP_STARTER,
    UI_SKU_DESKTOP_PRO,
    UI_SKU_DESKTOP_PREMIUM,
    UI_SKU_ROBOTICS_STANDARD,
    UI_SKU_ROBOTICS_ENTERPRISE
}
}
