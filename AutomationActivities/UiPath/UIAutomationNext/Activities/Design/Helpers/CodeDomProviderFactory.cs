using System.CodeDom.Compiler;
using UiPath.Shared.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    internal static class CodeDomProviderFactory
    {
        /// <summary>
        /// The code provider of the project's expression language, which tells valid names.
        /// </summary>
        public static CodeDomProvider GetCodeDomProvider() =>
            CodeDomProvider.CreateProvider(ArgumentFactoryHelper.ProjectLanguage == Language.CSharp ? "CSharp" : "VisualBasic");
    }
}
