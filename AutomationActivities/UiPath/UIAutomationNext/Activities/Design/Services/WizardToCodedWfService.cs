/*
 * Connects the activity wizard to a coded workflow open in Studio. GetModelItemAsync reads the
 * variables in scope at the editor cursor and builds a detached model item whose variables
 * provider holds them, so the edited activity sees those variables. InsertCodeAsync reads the
 * cursor variables again, turns the finished activity tree into code and inserts it at the cursor.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class WizardToCodedWfService : IWizardToCodedWfService
    {
        private readonly IDetachedModelItemFactory _detachedModelItemFactory;
        private readonly IGenerateCodedWfService _generateCodedWfService;
        private readonly IStudioCodedWfService _studioCodedWfService;

        public WizardToCodedWfService(IDetachedModelItemFactory detachedModelItemFactory, IGenerateCodedWfService generateCodedWfService, IStudioCodedWfService studioCodedWfService)
        {
            _detachedModelItemFactory = detachedModelItemFactory;
            _generateCodedWfService = generateCodedWfService;
            _studioCodedWfService = studioCodedWfService;
        }

        public async Task<ModelItem> GetModelItemAsync()
        {
            var vars = await _studioCodedWfService.GetVariablesAtCursorAsync();
            var variablesProvider = new DetachedVariablesProvider();
            variablesProvider.AddVariables(vars);
            var detachedOptions = new DetachedModelItemOptions
            {
                VariablesProvider = variablesProvider
            };
            return _detachedModelItemFactory.Create(detachedOptions);
        }

        public async Task InsertCodeAsync(Activity root)
        {
            // The variables are read again instead of reusing those from GetModelItemAsync, so
            // code generation uses the scope at the cursor at insert time.
            var variables = await _studioCodedWfService.GetVariablesAtCursorAsync();
            var generatedCode = await _generateCodedWfService.GenerateCodeAsync(root, variables);
            // Null, empty or whitespace output inserts nothing, and the task completes without
            // error.
            if (string.IsNullOrWhiteSpace(generatedCode))
            {
                return;
            }
            await _studioCodedWfService.InsertCodeAsync(generatedCode);
        }
    }
}
