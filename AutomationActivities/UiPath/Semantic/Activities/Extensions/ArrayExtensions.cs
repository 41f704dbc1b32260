/*
 * Copies an inclusive index range of an array into a new array, clamping a negative start to zero.
 */
using System;
using System.Linq;

namespace UiPath.Semantic.Activities.Extensions;

internal static class ArrayExtensions
{
    public static T[] SubArray<T>(this T[] array, int startIndex, int endIndex)
    {
        startIndex = Math.Max(0, startIndex);
        // Start 2, end 4 takes three items; an end before start gives an empty array.
        return array.Skip(startIndex).Take(endIndex - startIndex + 1).ToArray();
    }
}
