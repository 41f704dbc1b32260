using System.Threading.Tasks;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal static class ProgressCallbackExtensions
    {
        /// <summary>
        /// Hides the selection UI, for a screenshot or a driver step, unless it is hidden already.
        /// </summary>
        public static Task HideUIIfNeededAsync(this IProgressCallback callback)
            => callback.IsUIHidden ? Task.CompletedTask : callback.HideUI();

        /// <summary>
        /// Shows the selection UI again if it is hidden.
        /// </summary>
        public static Task RestoreUIIfNeededAsync(this IProgressCallback callback)
            => callback.IsUIHidden ? callback.RestoreUI() : Task.CompletedTask;
    }
}
