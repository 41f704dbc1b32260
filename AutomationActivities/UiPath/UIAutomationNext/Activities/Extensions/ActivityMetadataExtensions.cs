/*
 * Registers activity arguments with code and native activity metadata. Each non-null argument gets
 * a RuntimeArgument with the given name and the argument's own type and direction; the argument is
 * bound to it, and then the RuntimeArgument is added. The validation helpers wrap a message in a
 * ValidationError; for warnings the isWarning flag is set to true.
 */
using System.Activities;
using System.Activities.Validation;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class ActivityMetadataExtensions
    {
        public static void AddRuntimeArgument<T>(this CodeActivityMetadata metadata, T argument, string runtimeName,
            bool isRequired = false) where T : Argument
        {
            // A null argument is skipped, so optional arguments can be passed without a check at
            // the call site.
            if (argument is null)
            {
                return;
            }

            var runtimeArg = new RuntimeArgument(runtimeName, argument.ArgumentType, argument.Direction, isRequired);
            // Binding ties the activity's argument to the runtime argument before the runtime
            // argument is registered.
            metadata.Bind(argument, runtimeArg);
            metadata.AddArgument(runtimeArg);
        }

        public static void AddRuntimeArgument<T>(this NativeActivityMetadata metadata, T argument, string runtimeName,
            bool isRequired = false) where T : Argument
        {
            if (argument is null)
            {
                return;
            }

            var runtimeArg = new RuntimeArgument(runtimeName, argument.ArgumentType, argument.Direction, isRequired);
            // The cast selects the Bind overload that takes an Argument.
            metadata.Bind((Argument)argument, runtimeArg);
            metadata.AddArgument(runtimeArg);
        }

        public static void AddValidationError(this CodeActivityMetadata metadata, string message) => metadata.AddValidationError(new ValidationError(message));

        public static void AddValidationWarning(this CodeActivityMetadata metadata, string message) => metadata.AddValidationError(new ValidationError(message, true));

        public static void AddValidationError(this NativeActivityMetadata metadata, string message) => metadata.AddValidationError(new ValidationError(message));

        public static void AddValidationWarning(this NativeActivityMetadata metadata, string message) => metadata.AddValidationError(new ValidationError(message, true));
    }
}
