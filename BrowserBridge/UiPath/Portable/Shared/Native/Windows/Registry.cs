using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

namespace UiPath.Portable.Shared.Native.Windows;

/// <summary>
/// These are Win32 system error codes. ERROR_MORE_DATA means the buffer was too small and the call
/// must be retried with a larger one.
/// </summary>
enum SystemErrorCode
{
    ERROR_SUCCESS = 0,
    ERROR_INVALID_FUNCTION = 0x1,
    ERROR_FILE_NOT_FOUND = 0x2,
    ERROR_MORE_DATA = 234,
    ERROR_UNSUPPORTED_TYPE = 1630
}

/// <summary>
/// Backed by uint because 0x80000000 and up do not fit in int.
/// </summary>
enum HKEY : uint
{
    HKEY_CLASSES_ROOT = 0x80000000,
    HKEY_CURRENT_USER = 0x80000001,
    HKEY_LOCAL_MACHINE = 0x80000002
}

/// <summary>
/// This enum contains the standard security access rights defined by Windows.
/// The values correspond to the "dwDesiredAccess" parameter of the "RegOpenKeyEx" function.
/// </summary>
[Flags]
enum StandardSecurityRights
{
	DELETE = 0x10000,
    READ_CONTROL = 0x20000,
    WRITE_DAC = 0x40000,
    WRITE_OWNER = 0x80000,
    SYNCHRONIZE = 0x100000,
    /// <summary>
    /// 0xF0000 is DELETE|READ_CONTROL|WRITE_DAC|WRITE_OWNER. Adding SYNCHRONIZE gives
    /// STANDARD_RIGHTS_ALL, 0x1F0000.
    /// </summary>
    STANDARD_RIGHTS_REQUIRED = 0xF0000,
    /// <summary>
    /// READ, WRITE and EXECUTE all equal READ_CONTROL (0x20000), so as flags they cannot be told
    /// apart.
    /// </summary>
    STANDARD_RIGHTS_READ = 0x20000,
	STANDARD_RIGHTS_WRITE = 0x20000,
	STANDARD_RIGHTS_EXECUTE = 0x20000,
    STANDARD_RIGHTS_ALL = 0x1F0000,
    SPECIFIC_RIGHTS_ALL = 0xFFFF
}

/// <summary>
/// KEY_READ = 0x1|0x8|0x10|0x20000 = 0x20019, the same value as KEY_EXECUTE. KEY_WRITE = 0x20006
/// and KEY_ALL_ACCESS = 0xF003F. KEY_WOW64_RES masks both view bits, so pass at most one of them.
/// </summary>
[Flags]
enum RegistrySecurityAccess
{
	// Defined by: winnt.h
	KEY_NONE = 0x00000,

	// Defined by: winnt.h
	KEY_QUERY_VALUE = 0x00001,

	// Defined by: winnt.h
	KEY_SET_VALUE = 0x00002,

	// Defined by: winnt.h
	KEY_CREATE_SUB_KEY = 0x00004,

	// Defined by: winnt.h
	KEY_ENUMERATE_SUB_KEYS = 0x00008,

	// Defined by: winnt.h
	KEY_NOTIFY = 0x00010,

	// Defined by: winnt.h
	KEY_CREATE_LINK = 0x00020,

	// Defined by: winnt.h
	KEY_WOW64_32KEY = 0x00200,

	// Defined by: winnt.h
	KEY_WOW64_64KEY = 0x00100,

	// Defined by: winnt.h
	KEY_WOW64_RES = 0x00300,

	// Composite value defined by RegistryRights.
	KEY_READ = KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY | (int)StandardSecurityRights.STANDARD_RIGHTS_READ,

	// Composite value defined by RegistryRights.
	KEY_WRITE = KEY_SET_VALUE | KEY_CREATE_SUB_KEY | (int)StandardSecurityRights.STANDARD_RIGHTS_WRITE,

	// Composite value defined by RegistryRights.
	KEY_EXECUTE = KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY | (int)StandardSecurityRights.STANDARD_RIGHTS_EXECUTE,

	// Composite value defined by RegistryRights.
	KEY_ALL_ACCESS = KEY_QUERY_VALUE | KEY_SET_VALUE | KEY_CREATE_SUB_KEY | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY | KEY_CREATE_LINK | (int)StandardSecurityRights.STANDARD_RIGHTS_REQUIRED
}

/// <summary>
/// RESERVED and NON_VOLATILE are both 0, so HasFlag on either is always true.
/// </summary>
[Flags]
enum RegistryOptions
{
	REG_OPTION_RESERVED = 0x00,

	/// <summary>
	/// This key is not volatile; this is the default. The information is stored in a file and is preserved when the system is restarted.
	/// The RegSaveKey function saves keys that are not volatile.
	/// </summary>
	REG_OPTION_NON_VOLATILE = 0x00,

	/// <summary>
	/// All keys created by the function are volatile. The information is stored in memory and is not preserved when the corresponding registry hive is unloaded.
	/// </summary>
	REG_OPTION_VOLATILE = 0x01,

	/// <summary>
	/// This key is a symbolic link. The target path is assigned to the L"SymbolicLinkValue" named value.
	/// </summary>
	REG_OPTION_CREATE_LINK = 0x02,

	REG_OPTION_BACKUP_RESTORE = 0x04,

	REG_OPTION_OPEN_LINK = 0x08,

	REG_OPTION_DONT_VIRTUALIZE = 0x10
}

/// <summary>
/// Values are the Win32 REG_* type codes. This is not a flags enum.
/// </summary>
enum RegistryType
{
	/// <summary>
	/// Undefined registry type.
	/// </summary>
	REG_NONE = 0,
	
	/// <summary>
	/// A string value holding a set value in the registry.
	/// This is the RegistryType used to interact with string values in the registry.
	/// </summary>
	REG_SZ = 1,
	
	/// <summary>
	/// May hold %NAME% references, and the raw registry API does not expand them on read.
	/// </summary>
	REG_EXPAND_SZ = 2,
	
	/// <summary>
	/// A byte value used to read and write byte arrays in the registry.
	/// </summary>
	REG_BINARY = 3,
	
	/// <summary>
	/// A 32-bit number.
	/// This is the RegistryType used to interact with integer values in the registry.
	/// </summary>
	REG_DWORD = 4,
	
	/// <summary>
	/// Same 32 bits as REG_DWORD, but with the byte order reversed.
	/// </summary>
	REG_DWORD_BIG_ENDIAN = 5,
	
	REG_LINK = 6,
	
	/// <summary>
	/// A run of null-terminated strings, closed by one more null.
	/// </summary>
	REG_MULTI_SZ = 7,
	
	REG_RESOURCE_LIST = 8,
	
	REG_FULL_RESOURCE_DESCRIPTOR = 9,
	
	REG_RESOURCE_REQUIREMENTS_LIST = 10,
	
	/// <summary>
	/// A 64-bit number.
	/// This is the RegistryType used to interact with long integer values in the registry.
	/// </summary>
	REG_QWORD = 11
}

/// <summary>
/// Backed by uint because Inherit is 0x80000000. All (0x1F) covers the first five flags only,
/// without Inherit or NoHeaps.
/// </summary>
[Flags]
enum SnapshotFlags : uint
{
	HeapList = 0x00000001,

	Process = 0x00000002,

	Thread = 0x00000004,

	Module = 0x00000008,

	Module32 = 0x00000010,

	Inherit = 0x80000000,
	
	All = 0x0000001F,

	NoHeaps = 0x40000000
}

/// <summary>
/// Fields must match the native layout in order. dwSize must be set to the marshalled size before
/// the first call.
/// </summary>
struct PROCESSENTRY32 {
    public uint dwSize;
    public uint cntUsage;
    public uint th32ProcessID;
    /// <summary>
    /// Pointer-sized, so the struct size differs between 32- and 64-bit processes; compute dwSize
    /// at run time.
    /// </summary>
    public IntPtr th32DefaultHeapID;
    public uint th32ModuleID;
    public uint cntThreads;
    public uint th32ParentProcessID;
    public int pcPriClassBase;
    public uint dwFlags;

    /// <summary>
    /// Fixed buffer of 260 characters (MAX_PATH), stored inline; longer names do not fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szExeFile;
}
