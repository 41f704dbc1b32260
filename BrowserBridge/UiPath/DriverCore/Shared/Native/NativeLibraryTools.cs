/*
 * Wraps NativeLibrary so callers can load a library by path, turn a named export into a delegate
 * of type T, and free the handle.
 */
using System;
using System.Runtime.InteropServices;
using UiPath.Driver.Shared.Logger;

namespace UiPath.DriverCore.Shared.Native
{
    internal class NativeLibraryTools
    {
        public static bool TryLoad(string libraryPath, out IntPtr handle)
        {
			return NativeLibrary.TryLoad(libraryPath, out handle);
		}

		public static T GetProcAddress<T>(IntPtr handle, string name)
        {
			if (NativeLibrary.TryGetExport(handle, name, out var ptr))
                return Marshal.GetDelegateForFunctionPointer<T>(ptr);

			Log.Error("[NativeLibraryTools] Could not get address of: " + name);
			// A missing export is logged, not thrown, and returns default(T), which is null for
			// delegate types, so callers must check the result.
			return default;
		}

		public static void Free(IntPtr handle)
        {
			NativeLibrary.Free(handle);
		}
    }
}
