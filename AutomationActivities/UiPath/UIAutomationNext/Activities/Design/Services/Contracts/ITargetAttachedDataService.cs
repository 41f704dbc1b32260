using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// Keeps, for each application card of the designer, the window its children were attached to.
    /// </summary>
    internal interface ITargetAttachedDataService
    {
        /// <summary>
        /// A null window forgets the card's attachment, so its children attach again.
        /// </summary>
        void SetAttachedApp(IApplicationCard applicationCard, IAttachedWindow attachedWindow);
    }
}
