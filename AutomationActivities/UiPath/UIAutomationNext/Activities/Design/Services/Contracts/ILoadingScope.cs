/*
 * A disposable loading indicator with an editable message, awaitable or modal showing, hide and
 * close calls, and a cancellation event.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface ILoadingScope : IDisposable
    {
        event EventHandler Cancelled;

        string Message { get; set; }

        Task Show(string message);

        void ShowDialog(string message);

        void Close();

        void Hide();
    }
}
