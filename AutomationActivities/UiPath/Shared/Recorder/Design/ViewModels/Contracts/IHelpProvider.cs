/*
 * Supplies a help link and tooltip text.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHelpProvider
{
    string HelpLink { get; }

    string Tooltip { get; }
}
