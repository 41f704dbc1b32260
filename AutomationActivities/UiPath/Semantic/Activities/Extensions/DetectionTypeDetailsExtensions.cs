/*
 * Tells whether detection data carries no detection type, by comparing it with DetectionType.None.
 */
using System.Runtime.CompilerServices;

using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DetectionTypeDetailsExtensions
    {
        public static bool IsNone(this DetectionTypeData data) => data.DetectionType == Enums.DetectionType.None;
    }
}
