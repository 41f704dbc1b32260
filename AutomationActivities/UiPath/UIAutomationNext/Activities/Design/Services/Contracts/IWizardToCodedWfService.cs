/*
 * Declares two asynchronous steps: getting a designer ModelItem, and inserting code for a
 * System.Activities root Activity.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IWizardToCodedWfService
    {
        Task<ModelItem> GetModelItemAsync();
        Task InsertCodeAsync(Activity root);
    }
}
