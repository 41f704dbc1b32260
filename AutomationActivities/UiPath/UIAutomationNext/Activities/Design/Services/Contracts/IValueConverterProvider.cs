/*
 * Supplies a WPF value converter from resources to images.
 */
using System.Windows.Data;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IValueConverterProvider : IService
    {
        IValueConverter GetResourceToImageConverter();
    }
}
