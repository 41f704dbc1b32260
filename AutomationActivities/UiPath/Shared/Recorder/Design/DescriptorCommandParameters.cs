/*
 * Holds the denied and ignored window handles for a descriptor command, turning a null array into
 * an empty one so both properties are never null.
 */
using System;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design;

internal class DescriptorCommandParameters : IDescriptorCommandParameters
{
    public DescriptorCommandParameters(int[]? deniedHandles, int[]? ignoredHandles)
    {
        DeniedWindowsHandles = deniedHandles ?? Array.Empty<int>();
        IgnoredWindowsHandles = ignoredHandles ?? Array.Empty<int>();
    }
    
    public int[] DeniedWindowsHandles { get; }
    public int[] IgnoredWindowsHandles { get; }
}
