using System.Windows;
using UiPath.Shared.Recorder.Design.Services.Contracts;

namespace UiPath.Shared.Recorder.Design.Services
{
    internal class SystemParametersService : ISystemParametersService
    {
        /// <summary>The height of a window's title bar.</summary>
        public double CaptionHeight => SystemParameters.CaptionHeight;
    }
}
