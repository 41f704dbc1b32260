using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Holds each card's attached window only while the card itself is alive.
    /// </summary>
    internal class TargetAttachedDataService : ITargetAttachedDataService
    {
        private readonly ConditionalWeakTable<IApplicationCard, IAttachedWindow> _attachedApps = new();

        public void SetAttachedApp(IApplicationCard applicationCard, IAttachedWindow attachedWindow)
        {
            // ConditionalWeakTable rejects a null key, so a missing card is ignored instead.
            if (applicationCard is null)
            {
                return;
            }

            lock (_attachedApps)
            {
                // Remove comes before Add because Add throws when the key is already present. This
                // lets a card be re-attached.
                _attachedApps.Remove(applicationCard);
                // A null window only detaches the card.
                if (attachedWindow is not null)
                {
                    _attachedApps.Add(applicationCard, attachedWindow);
                }
            }
        }
    }
}
