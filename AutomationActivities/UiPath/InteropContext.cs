/*
 * Builds a DriverRuntime that lists the driver's managed assemblies, starting from the assembly
 * that defines UiFactory.
 */
namespace UiPath;

using System.Reflection;
using UiPath.Interop.Shared.Runtime;

public class InteropContext
{
    public static DriverRuntime GetDriverRuntime()
    {
        var result = new DriverRuntime();
        var root = GetDriverRootAssembly();
        var interopPath = GetInteropPath(root);
        result.ManagedAssemblies = InteropContextHelper.GatherDependencies(root);
        // This is set after gathering, so this location replaces any UiPath.Interop entry that
        // GatherDependencies produced.
        result.ManagedAssemblies["UiPath.Interop"] = interopPath;

        return result;
    }

    private static Assembly GetDriverRootAssembly()
    {
        return typeof(UiFactory).Assembly;
    }
    private static string GetInteropPath(Assembly root)
    {
        return root.Location;
    }
}
