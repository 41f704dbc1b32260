using System.Activities;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class VerifyExecutionOptionsExtensions
    {
        private const string Prefix = "VerifyOptions";

        /// <summary>
        /// The designer offers the verification of an element only where the host lets it refresh
        /// the property panel.
        /// </summary>
        public static bool IsVerifyElementEnabled(this VerifyExecutionOptions options) =>
            options.DesignContext.IsVerifyElementEnabled;

        /// <summary>
        /// Options that name no target leave the verification to the activity itself.
        /// </summary>
        public static bool IsAutoVerify(this VerifyExecutionOptions options) =>
            options != null && options.Target == null;

        /// <summary>
        /// The verification target's arguments and the options' own are registered under the
        /// "VerifyOptions" prefix.
        /// </summary>
        public static void CacheMetadata(this VerifyExecutionOptions options, NativeActivityMetadata metadata)
        {
            options.Target?.CacheMetadata(metadata, Prefix);
            metadata.AddRuntimeArgument(options.DelayBefore, $"{Prefix}.{nameof(VerifyExecutionOptions.DelayBefore)}");
            metadata.AddRuntimeArgument(options.Retry, $"{Prefix}.{nameof(VerifyExecutionOptions.Retry)}");
            metadata.AddRuntimeArgument(options.Timeout, $"{Prefix}.{nameof(VerifyExecutionOptions.Timeout)}");
        }
    }
}
