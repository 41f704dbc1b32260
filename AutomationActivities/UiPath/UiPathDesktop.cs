/*
 * Declares four integer enumerations for a COM type library: selection options, member kinds,
 * direction values and search result codes. They hold no logic and share no state. Each member's
 * number is set explicitly, so the integer, not the name, is what gets passed or stored.
 * Renumbering a member therefore changes the meaning of any value already held. None of them
 * carries the Flags attribute, so a bitwise OR of members that matches no name prints from
 * ToString as a plain number.
 */
namespace UiPath
{
    /// TypeLibrary
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1507:Use nameof in place of string", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification="TypeLibrary does not need a Finalizer and Component classes are maintained in a Map by the TlbImp")]
    public enum __MIDL___MIDL_itf_UiPath_0000_0000_0002
    {
        /// <summary>
        /// Zero is also the default value of any field of this type that is never assigned.
        /// </summary>
        UiSelectionNone = 0,
        /// <summary>
        /// AltTab and CtrlTab take separate bits, 1 and 2, so OR-ing them gives 3, which has no
        /// named member.
        /// </summary>
        UiSelectionAllowAltTab = 1,
        UiSelectionAllowCtrlTab = 2,
    }

    /// TypeLibrary
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1507:Use nameof in place of string", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification="TypeLibrary does not need a Finalizer and Component classes are maintained in a Map by the TlbImp")]
    public enum __MIDL___MIDL_itf_UiPath_0000_0000_0003
    {
        /// <summary>
        /// The values 1, 2 and 4 are distinct bits, so they can be combined; for example,
        /// AIM_PROPGET | AIM_PROPPUT is 6.
        /// </summary>
        AIM_FUNC = 1,
        AIM_PROPGET = 2,
        AIM_PROPPUT = 4,
    }

    /// TypeLibrary
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1507:Use nameof in place of string", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification="TypeLibrary does not need a Finalizer and Component classes are maintained in a Map by the TlbImp")]
    public enum __MIDL___MIDL_itf_UiPath_0000_0000_0004
    {
        /// <summary>
        /// Unlike the enum above, these values run 0, 1, 2 and are not bits: DNAD_IN_OUT is its own
        /// value 2, while DNAD_IN | DNAD_OUT gives 1, which is DNAD_OUT.
        /// </summary>
        DNAD_IN = 0,
        DNAD_OUT = 1,
        DNAD_IN_OUT = 2,
    }

    /// TypeLibrary
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1507:Use nameof in place of string", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Machine Generated Code")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification="TypeLibrary does not need a Finalizer and Component classes are maintained in a Map by the TlbImp")]
    public enum __MIDL___MIDL_itf_UiPath_0000_0000_0005
    {
        /// <summary>
        /// Only zero means success, so a test such as result != UI_SEARCH_SUCCESS catches all five
        /// other codes, including UI_SEARCH_CANCELED.
        /// </summary>
        UI_SEARCH_SUCCESS = 0,
        UI_SEARCH_INVALID_PARAMS = 1,
        UI_SEARCH_CANNOT_ACCESS_TARGET_APP = 2,
        UI_SEARCH_START_ELEMENT_HAS_BECOME_INVALID = 3,
        UI_SEARCH_CANCELED = 4,
        /// <summary>
        /// The highest code is 5. C# does not range-check casts, so an int such as 7 still converts
        /// to this type, and Enum.IsDefined is needed to reject it.
        /// </summary>
        UI_SEARCH_ELEMENT_NOT_FOUND = 5,
    }
}
