using System.Windows.Data;
using UiPath.Core.Activities.Design.Converters;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designers' value converters, for code that builds its views without XAML.
/// </summary>
internal class ValueConverterProvider : IValueConverterProvider
{
    private readonly ResourceToImageConverter _resourceToImageConverter = new();

    public IValueConverter GetResourceToImageConverter() => _resourceToImageConverter;
}
