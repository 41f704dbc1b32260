/*
 * Service through which a WizardCollection is registered with the host.
 */
namespace UiPath.Studio.Activities.Api.Wizards
{
    public interface IWizardsService
    {
        void Register(WizardCollection collection);
    }
}
