#pragma warning disable CS1591

namespace UiPath
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual lets callers bind through the vtable or through IDispatch. Vtable slots follow
    /// declaration order, so inserting or reordering methods here shifts every later slot. DispIds
    /// 9 to 15 matter only to late-bound callers. Every method takes or returns only strings, a
    /// bool or nothing, so no other type here is needed to use it.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E18AC9F1-CE33-4692-9D76-8BBA5286B0F6")]
    public interface IUiRegistrationInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void Refresh();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetEmail();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCode();

        /// <summary>
        /// permissionName crosses as a BSTR. In COM interop a bool return is marshalled as
        /// VARIANT_BOOL by default, so a server result of VARIANT_TRUE (-1) arrives as true and 0
        /// arrives as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        bool HasPermission([In, MarshalAs(UnmanagedType.BStr)] string permissionName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void RefreshLicenseFromServer();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceId();
    }

    /// <summary>
    /// With ComImport and this CLSID, `new UiRegistrationInfoClass()` makes the runtime create the
    /// COM object and wrap it in a runtime callable wrapper. ClassInterfaceType.None means no class
    /// interface is generated, so calls go through the implemented interfaces.
    /// </summary>
    [ComImport, Guid("7ED7CA40-4DA5-4123-B11E-74FAFBE7EC4B"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class UiRegistrationInfoClass : UiPath.IUiRegistrationInfo, UiPath.UiRegistrationInfo
    {
        /// <summary>
        /// extern with InternalCall has no managed body: the runtime routes the call to the COM
        /// object. Each DispId here must equal the one on the matching IUiRegistrationInfo method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void Refresh();

        /// <summary>
        /// The marshaller copies the returned BSTR into a managed string and frees the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetEmail();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCode();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern bool HasPermission([In, MarshalAs(UnmanagedType.BStr)] string permissionName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern void RefreshLicenseFromServer();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDeviceId();
    }

    /// <summary>
    /// Creatable wrapper for an attribute object. Its DispIds 1 to 6 must match
    /// IUiSelectorAttribute.
    /// </summary>
    [ComImport, Guid("6863F546-BF5D-4040-BD54-4C325D8776A3"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class UiSelectorAttributeClass : UiPath.IUiSelectorAttribute, UiPath.UiSelectorAttribute
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetName();

        /// <summary>
        /// UnmanagedType.Struct marshals the result as a VARIANT, so the boxed .NET type depends on
        /// what the server stores. For example, VT_BSTR becomes string and VT_I4 becomes int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetValue();

        /// <summary>
        /// The argument is packed into a VARIANT, so a managed string goes across as VT_BSTR and an
        /// int as VT_I4. The result comes back as an interface pointer wrapped for .NET.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelectorAttribute SetValue([MarshalAs(UnmanagedType.Struct)] object value);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern bool IsActive();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelectorAttribute SetActive(bool IsActive);

        /// <summary>
        /// pNode is marked In, so it is only passed to the server and never copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern bool Matches([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiNode pNode);
    }

    /// <summary>
    /// Creatable selector wrapper. Tags are addressed by the integer poz in GetTag, AddTag,
    /// RemoveTag and ReplaceTag.
    /// </summary>
    [ComImport, Guid("6F824DD2-E250-4738-B50F-35B5948B8A0A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class UiSelectorClass : UiPath.IUiSelector, UiPath.UiSelector
    {
        /// <summary>
        /// The SAFEARRAY of VARIANTs arrives as object[]. Each element is a plain object, so it
        /// must be cast to the wanted interface, and the runtime answers that cast with
        /// QueryInterface on the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public virtual extern object[] GetTags();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelectorTag GetTag(int poz);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern int GetTagCount();

        /// <summary>
        /// The tag comes first and poz second, the reverse of ReplaceTag below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void AddTag([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelectorTag pSelectorTag, int poz);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void RemoveTag(int poz);

        /// <summary>
        /// Here poz comes before the tag. Callers that switch between AddTag and ReplaceTag must
        /// swap the argument order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern void ReplaceTag(int poz, [In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelectorTag pTag);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern bool IsTopLevel();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelector SetIsTopLevel([In] bool IsTopLevel);

        /// <summary>
        /// Takes two node interface pointers, pFrom and pTo. Both are In-only and are compared by
        /// the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern bool Matches([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiNode pFrom, [In, MarshalAs(UnmanagedType.Interface)] UiPath.UiNode pTo);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern bool IsEqual([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelector pOther);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelector GetSubselector(int from, int to);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void Concat([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelector pOther);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelector Clone();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelector Copy();

        /// <summary>
        /// This overload takes a serialization flag, so it does not override Object.ToString().
        /// Calling ToString() with no argument runs the managed Object version and never reaches
        /// COM.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToString([In] UiPath.UiSelectorSerializationFlags format);

        /// <summary>
        /// Parses strSelector according to format and returns the result as a UiSelector interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiPath.UiSelector FromString([In] UiPath.UiSelectorSerializationFlags format, [In, MarshalAs(UnmanagedType.BStr)] string strSelector);
    }

    /// <summary>
    /// Declaration order differs from DispId order. For example, ReplaceTag (14), IsTopLevel (15)
    /// and SetIsTopLevel (16) sit right after RemoveTag (5), and vtable calls follow that declared
    /// order. Keep the sequence as it is.
    /// </summary>
    [ComImport, Guid("637143F6-6586-4AB1-A191-580BB4C06CDD"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUiSelector
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetTags();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorTag GetTag(int poz);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        int GetTagCount();

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void AddTag([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelectorTag pSelectorTag, int poz);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void RemoveTag(int poz);

        /// <summary>
        /// 0xe is 14, the same DispId that UiSelectorClass.ReplaceTag uses.
        /// </summary>
        [DispId(0xe), MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceTag(int poz, [MarshalAs(UnmanagedType.Interface), In] UiPath.UiSelectorTag pTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        bool IsTopLevel();

        /// <summary>
        /// 0x10 is 16, matching SetIsTopLevel on the class.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector SetIsTopLevel([In] bool IsTopLevel);

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        bool Matches([MarshalAs(UnmanagedType.Interface), In] UiPath.UiNode pFrom, [In, MarshalAs(UnmanagedType.Interface)] UiPath.UiNode pTo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool IsEqual([MarshalAs(UnmanagedType.Interface), In] UiPath.UiSelector pOther);

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector GetSubselector(int from, int to);

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void Concat([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelector pOther);

        /// <summary>
        /// 0xc is 12 and 0xd below is 13, matching Clone and Copy on UiSelectorClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xc)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector Clone();

        [DispId(0xd), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector Copy();

        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToString([In] UiPath.UiSelectorSerializationFlags format);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector FromString([In] UiPath.UiSelectorSerializationFlags format, [MarshalAs(UnmanagedType.BStr), In] string strSelector);
    }

    /// <summary>
    /// Dual interface for one attribute. Its methods are declared in DispId order 1 to 6.
    /// </summary>
    [ComImport, Guid("C63F7943-129C-4CC7-9E5E-5259EF78CA49"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUiSelectorAttribute
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetValue();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorAttribute SetValue([MarshalAs(UnmanagedType.Struct)] object value);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        bool IsActive();

        /// <summary>
        /// The IsActive parameter crosses as a VARIANT_BOOL by default.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorAttribute SetActive(bool IsActive);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        bool Matches([MarshalAs(UnmanagedType.Interface), In] UiPath.UiNode pNode);
    }

    /// <summary>
    /// Dual interface for one tag. Its declared order again differs from DispId order:
    /// GetAttributeValue (10) comes third and HasAttribute (13) follows RemoveAttribute (5). Vtable
    /// calls depend on this declared sequence.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("2DF6813E-30FF-4493-990A-92986ACFEDFD")]
    public interface IUiSelectorTag
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetAttributes();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorAttribute GetAttribute([MarshalAs(UnmanagedType.BStr), In] string name);

        /// <summary>
        /// Returns the attribute's value directly as a VARIANT, without handing back the attribute
        /// object that GetAttribute returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeValue([MarshalAs(UnmanagedType.BStr), In] string name);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        int GetAttributeCount();

        /// <summary>
        /// name crosses as a BSTR and value as a VARIANT, so the boxed managed type decides the
        /// VARIANT type sent to the server.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void SetAttribute([MarshalAs(UnmanagedType.BStr), In] string name, [In, MarshalAs(UnmanagedType.Struct)] object value);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void RemoveAttribute([MarshalAs(UnmanagedType.BStr), In] string name);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        bool HasAttribute([In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSubsystem();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        bool IsTopLevel();

        /// <summary>
        /// 0x11 is 17, which places this method after IsTopLevel (16).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorTag SetIsTopLevel([In] bool IsTopLevel);

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        bool Matches([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiNode pUiNode);

        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        bool IsEqual([In, MarshalAs(UnmanagedType.Interface)] UiPath.UiSelectorTag pOther);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorTag Clone();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorTag Copy();

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToString([In] UiPath.UiSelectorSerializationFlags format);

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelectorTag FromString([In] UiPath.UiSelectorSerializationFlags format, [MarshalAs(UnmanagedType.BStr), In] string strSelector);

        /// <summary>
        /// Returns the tag wrapped as a UiSelector, which lets the selector methods above be used
        /// on a single tag.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UiPath.UiSelector AsSelector();
    }

    /// <summary>
    /// No member has an explicit value, so the members are numbered 0 through 6 in declared order.
    /// These numbers are what cross the boundary, so inserting or reordering members changes every
    /// value after the change.
    /// </summary>
    public enum UiBrowserType
    {
        /// <summary>
        /// Value 0, and also default(UiBrowserType).
        /// </summary>
        UI_BROWSER_DEFAULT,
        UI_BROWSER_IE,
        UI_BROWSER_FF,
        /// <summary>
        /// Value 3.
        /// </summary>
        UI_BROWSER_CHROME,
        UI_BROWSER_HEADLESS_IE,
        UI_BROWSER_INCOGNITO_IE,
        /// <summary>
        /// Value 6, the highest member.
        /// </summary>
        UI_BROWSER_NEW_SESSION_IE
    }
}
