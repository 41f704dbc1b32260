/*
 * Reuses the Fiori extraction unchanged, since the class adds no members and only passes its
 * constructor arguments to the base.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services
{
    internal class SAPSuccessFactorsExtractor : SAPFioriExtractor
    {
        public SAPSuccessFactorsExtractor(IDriverService driverService, ITaggedLoggerFactory loggerFactory) : base(driverService, loggerFactory)
        {
        }
    }
}
