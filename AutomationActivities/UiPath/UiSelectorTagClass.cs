/*
 * Exposes a COM class to .NET as a managed class whose methods have no managed bodies. Each extern
 * InternalCall method is forwarded by the runtime to the underlying COM object. Strings cross as
 * BSTRs and object values as VARIANTs. Several methods return a UiSelectorTag interface, so calls
 * can be chained on the result.
 */
namespace UiPath
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid lets the new operator create the COM object by that class
    /// identifier. ClassInterfaceType.None means no class interface is generated, so clients reach
    /// the members through the implemented interfaces.
    /// </summary>
    [Guid("02DCC442-6549-4114-94C1-CADF067D1FC8"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class UiSelectorTagClass : IUiSelectorTag, UiSelectorTag
    {
        /// <summary>
        /// Each DispId gives that member's dispatch identifier for late-bound IDispatch calls; the
        /// members are declared in a different order from those identifiers.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelector AsSelector();
        [DispId(0xb), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelectorTag Clone();
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelectorTag Copy();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelectorTag FromString([In] UiSelectorSerializationFlags format, [MarshalAs(UnmanagedType.BStr), In] string strSelector);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelectorAttribute GetAttribute([MarshalAs(UnmanagedType.BStr), In] string name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern int GetAttributeCount();
        /// <summary>
        /// The result arrives as a SAFEARRAY of VARIANTs, so each element is a boxed object that
        /// the caller must cast to its real type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)]
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object[] GetAttributes();
        /// <summary>
        /// MarshalAs Struct turns the returned VARIANT into a managed object whose runtime type
        /// depends on the stored value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object GetAttributeValue([MarshalAs(UnmanagedType.BStr), In] string name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSubsystem();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool HasAttribute([MarshalAs(UnmanagedType.BStr), In] string name);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsEqual([MarshalAs(UnmanagedType.Interface), In] UiSelectorTag pOther);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsTopLevel();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Matches([MarshalAs(UnmanagedType.Interface), In] UiNode pUiNode);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAttribute([MarshalAs(UnmanagedType.BStr), In] string name);
        /// <summary>
        /// The value is marshalled as a VARIANT, so it must be a type that COM automation can
        /// represent.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAttribute([MarshalAs(UnmanagedType.BStr), In] string name, [MarshalAs(UnmanagedType.Struct), In] object value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UiSelectorTag SetIsTopLevel([In] bool IsTopLevel);
        /// <summary>
        /// This overload takes a format argument, so it does not override Object.ToString; the
        /// parameterless ToString still comes from Object.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToString([In] UiSelectorSerializationFlags format);
    }
}
