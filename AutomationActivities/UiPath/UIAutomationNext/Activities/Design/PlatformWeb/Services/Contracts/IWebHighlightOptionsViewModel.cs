using System;
using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Contract for a highlight options view Model
    /// </summary>
    internal interface IWebHighlightOptionsViewModel : IDisposable
    {
        /// <summary>
        /// The handler receives which option type was pressed, so one handler can serve every
        /// button.
        /// </summary>
        event EventHandler<HighlightOptionType> Clicked;

        /// <summary>
        /// This pairs with IsVisible; read that property in the handler to get the current state.
        /// </summary>
        event EventHandler VisibilityChanged;

        /// <summary>
        /// The highlight to be rendered
        /// </summary>
        IHighlightControlViewModel Highlight { get; set; }

        /// <summary>
        /// The visibility.of the button options
        /// </summary>
        IHighlightOptionsConfiguration Configuration { get; set; }

        /// <summary>
        /// Selection idle configuration
        /// </summary>
        IIdleSelectionOptionsConfiguration IdleConfiguration { get; set; }

        /// <summary>
        /// Additional configuration for the selection
        /// </summary>
        ISelectionOptions SelectionOptions { get; set;}

        /// <summary>
        /// The buttons available in the options
        /// </summary>
        IEnumerable<IHighlightOptionButtonViewModel> HighlightOptionButtons { get; }

        /// <summary>
        /// Gets if the options is visible
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Close is a separate call from the Dispose inherited from IDisposable.
        /// </summary>
        void Close();
    }
}
