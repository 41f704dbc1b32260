using System;
using System.Runtime.InteropServices;

namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// A process of a Toolhelp snapshot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct PROCESSENTRY32
    {
        /// <summary>
        /// Must hold the struct's marshalled size before Process32First, or the call fails.
        /// </summary>
        public uint dwSize;
        public uint cntUsage;
        public int th32ProcessID;
        public IntPtr th32DefaultHeapID;
        public uint th32ModuleID;
        public uint cntThreads;
        public int th32ParentProcessID;
        public int pcPriClassBase;
        public uint dwFlags;
        /// <summary>
        /// An inline buffer of 260 UTF-16 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szExeFile;
    }
}
