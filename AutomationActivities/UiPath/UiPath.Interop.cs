/*
 * Declares the managed contract for a native COM object that represents one UI node, covering
 * lookup, attribute access, input, waiting, scraping, highlighting and queries about the node's
 * process and window. There is no managed body. Each call goes through the runtime's COM marshaler
 * into the native object's vtable, which converts strings to BSTRs, arrays to SAFEARRAYs and
 * object values to VARIANTs. Many members return another node interface, so results can be fed
 * straight into further calls on the same contract. Every member repeats a base-interface member
 * with `new`, and the declaration order fixes the slot layout that the native object must match.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace UiPath
{
#pragma warning disable CS0108, CS0114
	/// <summary>
	/// COM interop does not carry a base interface's members into a derived interface's vtable, so
	/// every member of the base node interface is declared again here with `new`, and the
	/// suppressed warnings are the hiding warnings this causes. No InterfaceType attribute is
	/// given, so the runtime treats the interface as dual: the IUnknown and IDispatch slots come
	/// first, then these members in source order. The Guid is the IID the runtime sends to
	/// QueryInterface when a COM object is cast to this interface, so changing it makes that cast
	/// fail.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[global::System.Runtime.InteropServices.Guid("1D575066-3158-4A4E-B019-D4B9F12C9105")]
	public interface IUiElement : UiPath.IUiNode
	{
		/// <summary>
		/// No member here sets PreserveSig. A failing HRESULT from the native side is therefore
		/// thrown as an exception, and the value written to the hidden trailing out-retval
		/// parameter becomes the managed return value. The selector is passed as a BSTR that the
		/// marshaler allocates for the call and frees afterwards.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromSelector([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector);

		/// <summary>
		/// Both coordinates are passed by value as 32-bit integers. Nothing in the declaration
		/// limits their range, so negative or off-screen values reach the native side unchanged.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromScreenPoint([global::System.Runtime.InteropServices.In] int x, [global::System.Runtime.InteropServices.In] int y);

		/// <summary>
		/// The window argument is marshaled as a raw interface pointer to the same window interface
		/// that GetTopLevelWindow returns further down. A result from that call can therefore be
		/// passed here directly.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromWindow([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.IUiWindow pWnd);

		/// <summary>
		/// The returned interface pointer is wrapped in a runtime callable wrapper. That wrapper
		/// holds a COM reference until it is released or garbage-collected.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromDesktop();

		/// <summary>
		/// The scope enum is sent as its underlying integer, so the managed enum's numbering must
		/// match the native definition. FindAll and FindFirst have the same parameter list and
		/// return type, so only their slot order tells them apart. Swapping the two declarations
		/// would still compile, but each call would silently run the other method.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiSearchResult FindAll([global::System.Runtime.InteropServices.In] global::UiPath.UiFindScope scope, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector);

		/// <summary>
		/// The result is a separate search-result interface, not a node. Matches have to be read
		/// from that object.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiSearchResult FindFirst([global::System.Runtime.InteropServices.In] global::UiPath.UiFindScope scope, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector);

		/// <summary>
		/// This member and the three after it take no arguments and return the same node type. The
		/// compiler cannot detect if they are reordered, and any reordering would make every call
		/// in the group land on a different native method.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode TopParent();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Parent();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Next();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Previous();

		/// <summary>
		/// The return is marshaled as a VARIANT, because UnmanagedType.Struct on object means
		/// VARIANT. The caller receives whatever managed type the variant converts to: a string, a
		/// boxed number, a bool, an array, or null for an empty variant. Check the runtime type
		/// before casting.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new object Get([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAttr);

		/// <summary>
		/// The value is sent as a VARIANT built from the boxed argument's runtime type. For
		/// example, a boxed int becomes VT_I4 and a boxed long becomes VT_I8, and the native side
		/// sees only that variant type.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Set([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAttr, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vValue);

		/// <summary>
		/// Takes the same BSTR name and VARIANT value as Set, marshaled the same way. The value's
		/// managed type decides which variant type the native side compares against.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode WaitAttribute([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAttr, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vValue);

		/// <summary>
		/// The bool return has no MarshalAs. In COM interop it is therefore read as a two-byte
		/// VARIANT_BOOL, where zero becomes false and any other value becomes true. Adding a
		/// different MarshalAs would misread the native result.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool IsValid();
		/// <summary>
		/// The refreshSel flag is sent as a VARIANT_BOOL. The selector comes back as a BSTR, which
		/// the marshaler copies into a managed string and frees.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string GetSelector([global::System.Runtime.InteropServices.In] bool refreshSel);
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool HasAttribute([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAttr);

		/// <summary>
		/// The DispId fixes the dispatch id used by late-bound IDispatch callers, such as `dynamic`
		/// or scripting clients. Calls made through this interface bind by vtable slot and never
		/// use it.
		/// </summary>
		[DispId(17)]
		new string[] attributes {
			// The getter receives a one-dimensional SAFEARRAY of BSTRs and converts it into a new
			// managed string array on every read. Editing the returned array does not change the
			// native object.
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
			get;
		}

		/// <summary>
		/// All eight parameters are passed by value, and each enum is sent as its integer value.
		/// Any change to these enums' numbering on the managed side must match the native
		/// numbering. cursorMotionDurationMs is a plain 32-bit int with no range check here.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Click([global::System.Runtime.InteropServices.In] int dx, [global::System.Runtime.InteropServices.In] int dy, [global::System.Runtime.InteropServices.In] global::UiPath.UiClickType clickType, [global::System.Runtime.InteropServices.In] global::UiPath.UiMouseButton mouseBtn, [global::System.Runtime.InteropServices.In] global::UiPath.UiInputMethod inputMethod, [global::System.Runtime.InteropServices.In] global::UiPath.UiCursorMotionType cursorMotionType, [global::System.Runtime.InteropServices.In] int cursorMotionDurationMs, [global::System.Runtime.InteropServices.In] global::UiPath.UiKeyModifier keyModifier);

		/// <summary>
		/// The argument order differs from Click. Here inputMethod follows the offsets directly,
		/// and an extra int, time, comes before the cursor-motion pair. Positional arguments copied
		/// from a Click call will not line up.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Hover([global::System.Runtime.InteropServices.In] int dx, [global::System.Runtime.InteropServices.In] int dy, [global::System.Runtime.InteropServices.In] global::UiPath.UiInputMethod inputMethod, [global::System.Runtime.InteropServices.In] int time, [global::System.Runtime.InteropServices.In] global::UiPath.UiCursorMotionType cursorMotionType, [global::System.Runtime.InteropServices.In] int cursorMotionDurationMs);

		/// <summary>
		/// The C# default of true for useDeadChars is written into each call site at compile time,
		/// so the native side always receives an explicit value. Changing the default affects
		/// callers only after they are recompiled.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode WriteText([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string text, [global::System.Runtime.InteropServices.In] global::UiPath.UiInputMethod inputMethod, [global::System.Runtime.InteropServices.In] bool useDeadChars = true);

		/// <summary>
		/// Equality is decided by the native object from the interface pointer it receives, not by
		/// comparing the two managed wrappers by reference.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool IsEqual([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiNode pNode);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Reset();
		/// <summary>
		/// Both defaults are compile-time constants copied into calling code, like every optional
		/// parameter in this interface. The highlightMode default names an enum member, and that
		/// member must keep existing for this declaration to compile.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode StartHighlight([global::System.Runtime.InteropServices.In] uint dwColor = 55295u, [global::System.Runtime.InteropServices.In] global::UiPath.UiHighlightMode highlightMode = UiHighlightMode.UI_HIGHLIGHT_NODE_AND_CLIPPING);
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode StopHighlight();
		/// <summary>
		/// The wait level is an enum passed by value. The waitForReadyLevel property further down
		/// reads and writes the same enum type on this object.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode WaitForReady([global::System.Runtime.InteropServices.In] global::UiPath.UiWaitForReadyLevels waitLevel);

		/// <summary>
		/// The result is typed as the browser interface rather than the node type. It cannot be
		/// used for node calls without a separate cast, which queries the native object for that
		/// interface.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.IUiBrowser GetBrowser();
		/// <summary>
		/// Each property accessor occupies its own vtable slot, in the order the accessors are
		/// written and at the property's position among the members. Moving a property, or adding
		/// or removing one of its accessors, shifts every slot after it.
		/// </summary>
		[DispId(39)]
		new int timeout {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// The returned window interface is the same type that FromWindow accepts.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.IUiWindow GetTopLevelWindow();

		/// <summary>
		/// The options are passed as an interface pointer, so the native side works on the caller's
		/// options object itself rather than on a marshaled copy. The result is a separate
		/// scrape-result object.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiScrapeResult Scrape([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiScrapeOptions pOptions);

		/// <summary>
		/// nOccurence is passed through unchanged as a 32-bit int. How it is counted is decided
		/// entirely by the native side.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiRegion FindString([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrText, [global::System.Runtime.InteropServices.In] int nOccurence, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiScrapeOptions pOptions);

		/// <summary>
		/// Takes a BSTR and a VARIANT_BOOL and returns a VARIANT_BOOL. A failing HRESULT still
		/// throws, so callers see false and an exception as distinct outcomes.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool MatchSelector([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector, [global::System.Runtime.InteropServices.In] bool matchChildren);

		/// <summary>
		/// The arguments come in the order x and y, then the target node, then targetX and targetY.
		/// All four coordinates are ints, so swapping one pair with the other compiles without
		/// complaint.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode DragAndDrop([global::System.Runtime.InteropServices.In] int x, [global::System.Runtime.InteropServices.In] int y, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiNode pTargetNode, [global::System.Runtime.InteropServices.In] int targetX, [global::System.Runtime.InteropServices.In] int targetY);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode GetFocus();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode SetFocus();

		/// <summary>
		/// There is no return value. Managed code can only see a normal return or an exception
		/// raised from a failing HRESULT.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void WaitDisappear();
		/// <summary>
		/// The properties' DispIds (17, 39, 26, 35, 20 and so on) do not follow vtable order. That
		/// is expected, because dispatch ids and vtable slots are independent, and neither should
		/// be renumbered to match the other.
		/// </summary>
		[DispId(26)]
		new bool autoRefresh {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		[DispId(35)]
		new global::UiPath.UiWaitForReadyLevels waitForReadyLevel {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// Both accessors pass a region interface pointer: the getter through its return, the
		/// setter through its value parameter. Each side needs its own MarshalAs, placed as shown.
		/// </summary>
		[DispId(20)]
		new global::UiPath.UiRegion clippingRegion {
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// dAccuracy is passed as a double by value with no range check in this declaration, and
		/// bAppear is sent as a VARIANT_BOOL.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode WaitImage([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiImage pImage, [global::System.Runtime.InteropServices.In] double dAccuracy, [global::System.Runtime.InteropServices.In] bool bAppear);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromScreenRegion([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiRegion pVal);

		/// <summary>
		/// TypeLibFunc with FHidden only marks the method as hidden in a type library exported from
		/// this interface. It does not change how managed code calls the method or which slot it
		/// occupies.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiRegion FindImage([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiImage pImage, [global::System.Runtime.InteropServices.In] double dAccuracy);

		/// <summary>
		/// The returned image interface is the same type that WaitImage and FindImage accept, so a
		/// captured image can be passed back to them.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiImage Screenshot();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void ShowCaret();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void HideCaret();

		/// <summary>
		/// UiRegion is written without the namespace qualifier. Inside this namespace it resolves
		/// to the same type as the fully qualified uses elsewhere, so marshaling is unchanged.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiRegion GetCaretPos();

		/// <summary>
		/// Unlike the other lookups, this method returns void and delivers its result through a ref
		/// parameter. The caller's variable is sent in and then overwritten on return, so it must
		/// be a writable variable. The selector has no [In], but a by-value string is in-only
		/// either way.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void Child([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] ref global::UiPath.UiNode ppResult);

		/// <summary>
		/// The direction parameter has no [In] attribute. A by-value enum is in-only anyway, so it
		/// marshals exactly like the other enum parameters.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode ExpandClippingRegion(global::UiPath.UiDirection direction);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Clone();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode BringIntoView();
		/// <summary>
		/// This boolean property and the ones below it marshal as VARIANT_BOOL in both directions,
		/// through the getter's return and the setter's value parameter.
		/// </summary>
		[DispId(61)]
		new bool autoActivate {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		[DispId(62)]
		new bool nonBlockingInput {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// The property has only a getter. Adding a setter in C# would create a slot the native
		/// object may not have and shift every later member.
		/// </summary>
		[DispId(63)]
		new global::UiPath.UiVisibilityLevel visibility {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// The code, the input text and the reply are all BSTRs. Any structured result has to be
		/// encoded in that string by the native side and parsed by the caller.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string InjectAndRunJS([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCode, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrInputText);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiDataScrapingResult ExtractData([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrInputXml);

		/// <summary>
		/// The node is passed as an interface pointer and the answer comes back as a BSTR. The
		/// result depends on both this object and the node passed in.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string GetRelativeSelector([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiNode pNode);

		/// <summary>
		/// The int property is read and written by value through two separate slots. The setter
		/// applies no range check on the managed side.
		/// </summary>
		[DispId(67)]
		new int delayBetweenKeys {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// The relTo enum comes third, after the two coordinates, and is sent as its integer value.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromRelativePoint([global::System.Runtime.InteropServices.In] int x, [global::System.Runtime.InteropServices.In] int y, [global::System.Runtime.InteropServices.In] global::UiPath.UiRelativeTo relTo);

		[DispId(69)]
		new bool instanceAffinity {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// The strategy enum property crosses as an integer in both directions.
		/// </summary>
		[DispId(70)]
		new global::UiPath.UiSelectorStrategy strategy {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromFocus();

		/// <summary>
		/// There is no return value, so success or failure is visible only as a normal return or an
		/// exception.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void StopCurrentOperation();

		/// <summary>
		/// The property type is written without a qualifier and neither accessor has MarshalAs, so
		/// the marshaler uses the default for that type. Changing the declaration changes how both
		/// accessors marshal.
		/// </summary>
		[DispId(73)]
		new UiSelectorOptions options {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// The property has only a getter, which returns a region interface pointer. There is no
		/// slot for writing it.
		/// </summary>
		[DispId(74)]
		new global::UiPath.UiRegion cachedRegion {
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Percentage has a compile-time default of 0 that is copied into callers. As an optional
		/// parameter it must stay last.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode Scroll([global::System.Runtime.InteropServices.In] global::UiPath.UiInputMethod inputMethod, [global::System.Runtime.InteropServices.In] global::UiPath.UiScrollType scrollType, [global::System.Runtime.InteropServices.In] global::UiPath.UiDirection direction, [global::System.Runtime.InteropServices.In] int Percentage = 0);

		/// <summary>
		/// The seven parameters must stay in this order. distance is an int between the direction
		/// enum and cursorMotionType, and the duration int comes last.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode MouseWheel(
			[global::System.Runtime.InteropServices.In] int dx,
			[global::System.Runtime.InteropServices.In] int dy,
			[global::System.Runtime.InteropServices.In] global::UiPath.UiInputMethod inputMethod,
			[global::System.Runtime.InteropServices.In] global::UiPath.UiDirection direction,
			[global::System.Runtime.InteropServices.In] int distance,
			[global::System.Runtime.InteropServices.In] global::UiPath.UiCursorMotionType cursorMotionType,
			[global::System.Runtime.InteropServices.In] int cursorMotionDurationMs);

		/// <summary>
		/// Compared with FromScreenPoint, this adds one argument: a SAFEARRAY of VT_I4, so each
		/// element is sent as a 32-bit integer.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FromScreenPoint2([global::System.Runtime.InteropServices.In] int x, [global::System.Runtime.InteropServices.In] int y, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] skipWnds);

		/// <summary>
		/// Another boolean property, with separate getter and setter slots marshaled as
		/// VARIANT_BOOL.
		/// </summary>
		[DispId(78)]
		new bool alterIfDisabled {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// Uses short attribute names resolved through the using directives, which marshal exactly
		/// like the fully qualified form. minMatchRatio is a double and maxResults an int, both
		/// passed by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new UiSearchResult FindSimilarElements([In] UiFindScope scope, [In][MarshalAs(UnmanagedType.BStr)] string nodeID, [In] double minMatchRatio, [In] int maxResults);

		/// <summary>
		/// ComAliasName only records a type alias for type-library export and has no effect on
		/// marshaling. Each element of args becomes a VARIANT based on its runtime type, and the
		/// result is returned as a VARIANT.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new object InvokeActiveX(
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string methodName,
			[global::System.Runtime.InteropServices.ComAliasName("UiPath.ActiveXInvokeMethod")] global::UiPath.ActiveXInvokeMethod method,
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] args);

		/// <summary>
		/// coverWindows is sent as a SAFEARRAY of 32-bit integers. The visibility enum is returned
		/// by value with no MarshalAs.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiVisibilityLevel GetXRayVisibility([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] coverWindows);

		/// <summary>
		/// The return type is a region interface, not a bool. Callers must inspect the returned
		/// object rather than test a truth value.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiRegion IsBrowserBlockedByADialog();

		/// <summary>
		/// The bool result is read as a VARIANT_BOOL, the default for COM interop.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool IsElevated();

		/// <summary>
		/// The result is a SAFEARRAY of BSTRs, converted into a new managed string array.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string[] GetSelectorAttributeNames();

		/// <summary>
		/// inputNodes is sent as a SAFEARRAY of VARIANTs. Each COM object in it travels as an
		/// interface-typed variant, and the result is another array of VARIANTs.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new object[] GetAttributeForNodes([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] inputNodes, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string attributeName);

		/// <summary>
		/// Takes the same VARIANT array of nodes as GetAttributeForNodes, plus one options object
		/// passed as an interface pointer.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new object[] ScrapeMultipleNodes([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] inputNodes, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] UiScrapeOptions scrapeOptions);

		/// <summary>
		/// The column descriptors are sent as a SAFEARRAY of VARIANTs. The metadata comes back as a
		/// separate interface.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiDataScrapingMetadata ExtractMetadata([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] uiColumnDescriptors);

		/// <summary>
		/// Both arguments are interface pointers, and the result is a VARIANT_BOOL.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new bool IsSamplePartOfANewColumn([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] UiNode sampleNode, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] UiDataScrapingColumnDescriptor uiColumnDescriptor);

		/// <summary>
		/// The double result is returned directly through the hidden out-retval parameter.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new double MatchTopTags([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSelector);

		/// <summary>
		/// Four BSTR arguments come before the VARIANT array of call arguments. Mixing up the four
		/// string positions compiles without error, so keep their order exact.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new object InjectAndRunDotNet(
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string assemblyPath,
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string runtimeVersion,
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string typeName,
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string methodName,
			[global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] args);

		/// <summary>
		/// argNames and argValues are two separate string SAFEARRAYs. Nothing in the declaration
		/// links their lengths.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void SimulateEvent([global::System.Runtime.InteropServices.In] UiSimulateEventType eventType, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string eventName, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] argNames, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] argValues);

		/// <summary>
		/// There is no return value. Both results come back through out parameters, so whatever the
		/// caller's variables held before the call is not sent to the native side.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void GetApplicationWindows([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::UiPath.UiApplicationWindowsFilter filter, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] out object[] appWindows, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out global::UiPath.UiNode modalWindow);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode FindParentTable();

		/// <summary>
		/// Takes two SAFEARRAYs, one of BSTR selectors and one of VT_R8 doubles, and returns a
		/// VT_R8 array converted into a managed double array.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_R8)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new double[] MatchSelectors([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] string[] selectors, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_R8)] double[] minMatchRatios);

		/// <summary>
		/// Both the requests and the results are SAFEARRAYs of VT_DISPATCH. Every request element
		/// must therefore expose IDispatch, or the marshaler cannot build the array.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_DISPATCH)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiSearchResult[] Search([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_DISPATCH)] UiSearchRequest[] requests);

		/// <summary>
		/// The caller's options go in as an interface pointer, and a separate options interface
		/// comes back.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiScrapeOptions GetRecommendedScrapeOptions([In][MarshalAs(UnmanagedType.Interface)] UiScrapeOptions userOptions);

		/// <summary>
		/// The enum is returned by value with no MarshalAs, through the hidden out-retval
		/// parameter.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiRemoteExtension GetRemoteExtensionType();

		/// <summary>
		/// Another boolean property, marshaled as VARIANT_BOOL in both directions.
		/// </summary>
		[DispId(98)]
		new bool showDetailedErrorMsg {
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: global::System.Runtime.InteropServices.In]
			set;
		}

		/// <summary>
		/// Two screen coordinates go in as ints, and a BSTR comes back as a managed string.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string TaskMiningInfoFromPoint([global::System.Runtime.InteropServices.In] int screenX, [global::System.Runtime.InteropServices.In] int screenY);

		/// <summary>
		/// Takes no input and returns a BSTR, which the marshaler copies and frees.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string TaskMiningInfoFromFocus();

		/// <summary>
		/// vKey is passed unchanged as a 32-bit int, and a node interface pointer is returned.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new global::UiPath.UiNode SendSapVKey([global::System.Runtime.InteropServices.In] int vKey);

		/// <summary>
		/// Written with short attribute names, which marshal the same as the fully qualified form.
		/// The node goes in as an interface pointer and a BSTR comes back.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string GetNodePath([In][MarshalAs(UnmanagedType.Interface)] UiNode pNode);

		/// <summary>
		/// Compared with FromScreenRegion, this adds a SAFEARRAY of VT_I4 window values after the
		/// region pointer.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiNode FromScreenRegion2([In][MarshalAs(UnmanagedType.Interface)] UiRegion pVal, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] skipWnds);

		/// <summary>
		/// The int result is returned directly through the hidden out-retval parameter, as a 32-bit
		/// value.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new int GetHwnd();

		/// <summary>
		/// The process name comes back as a BSTR copied into a managed string.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string GetProcessName();

		/// <summary>
		/// The int result is returned directly through the hidden out-retval parameter.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new int GetProcessID();

		/// <summary>
		/// The enum result comes back by value as its integer.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new UiTechnology GetTechnology();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new string GetFriendlyName();

		/// <summary>
		/// Both outputs are out SAFEARRAYs, names as BSTRs and values as VARIANTs, filled by a
		/// single native call. As the last member, this holds the highest slot, so new members
		/// added after it leave every existing slot in place.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new void GetAllAttributes([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] pNames, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] out object[] pValues);
	}
#pragma warning restore CS0108, CS0114
}
