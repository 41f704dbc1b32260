namespace UiPath.Studio.Api.Theme
{
    /// <summary>
    /// Studio's theme service
    /// </summary>
    public interface IThemeService
    {
        /// <summary>
        /// Gets the Studio's current selected theme
        /// </summary>
        int GetThemeType();
    }

    /// <summary>
    /// The available Themes
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// Light theme
        /// </summary>
        Light,

        /// <summary>
        /// Dark theme
        /// </summary>
        Dark,

        /// <summary>
        /// High Contrast theme
        /// </summary>
        HighContrast
    }
}
