/*
 * Sorts result codes: only Success counts as success, and a non-generic failure is any other code
 * except Fail and IncompatibleStrategy.
 */
using UiPath.Semantic.Activities.Exceptions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class SemanticResultCodeExtensions
    {
        public static bool IsSuccesfull(this SemanticResultCode code) => code == SemanticResultCode.Success;
        public static bool IsNonGenericFailResult(this SemanticResultCode code) => !code.IsSuccesfull() && code != SemanticResultCode.Fail && code != SemanticResultCode.IncompatibleStrategy;
    }
}
