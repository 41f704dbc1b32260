/*
 * Builds icon resource names from a package prefix, the current theme and an on/off state.
 */
namespace UiPath.Shared.ObjectLibrary.ViewModels
{
    internal static class ThemeHelper
    {
        private const string Light = "Light";
        private const string On = "On";
        private const string Off = "Off";
        /// <summary>
        /// Example: package "Pkg", a null theme and isOn true give "PkgLightOnIcon".
        /// </summary>
        public static string ConstructIconResourceName(string package, bool isOn) => package + (Theme ?? Light) + (isOn ? On : Off) + "Icon";
        public static string Theme { get; set; } = Light;
    }
}
