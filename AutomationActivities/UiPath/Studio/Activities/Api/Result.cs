/*
 * Models an operation outcome as a class hierarchy: a non-generic Result base, a value-typed base
 * and a value-plus-error-typed base, each with its own OK and Error subclasses. Callers test the
 * outcome with the OK and Error extension methods, which cast with as and so yield null when the
 * result is the other kind. The three bases are abstract with protected constructors, so outcomes
 * are built through subclasses such as OK and Error. Only the two-argument Error stores a TError
 * payload next to its message; the other errors hold just a message.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api
{
    [FeatureRequirement("ResultType")]
    public static class ResultExtensions
    {
        /// <summary>
        /// Returns null when result is null and when it is any other subtype, e.g. an Error gives
        /// null here, so callers null-check the return instead of catching a cast failure.
        /// </summary>
        public static OK OK(this Result result) => result as OK;
        public static OK<TValue> OK<TValue>(this Result<TValue> result) => result as OK<TValue>;
        public static OK<TValue, TError> OK<TValue, TError>(this Result<TValue, TError> result) => result as OK<TValue, TError>;

        public static Error Error(this Result result) => result as Error;
        public static Error<TValue> Error<TValue>(this Result<TValue> result) => result as Error<TValue>;
        public static Error<TValue, TError> Error<TValue, TError>(this Result<TValue, TError> result) => result as Error<TValue, TError>;
    }

    [FeatureRequirement("ResultType")]
    public abstract class Result { protected Result() { } }

    [FeatureRequirement("ResultType")]
    public abstract class Result<TValue> : Result { protected Result() { } }

    [FeatureRequirement("ResultType")]
    public abstract class Result<TValue, TError> : Result { protected Result() { } }

    [FeatureRequirement("ResultType")]
    public class OK : Result { }

    [FeatureRequirement("ResultType")]
    public sealed class OK<TValue> : Result<TValue>
    {
        public TValue Value { get; }

        public OK(TValue value)
        {
            Value = value;
        }
    }

    [FeatureRequirement("ResultType")]
    public sealed class OK<TValue, TError> : Result<TValue, TError>
    {
        public TValue Value { get; }

        public OK(TValue value)
        {
            Value = value;
        }
    }

    [FeatureRequirement("ResultType")]
    public class Error : Result
    {
        public string Message { get; }

        public Error(string message)
        {
            Message = message;
        }
    }

    [FeatureRequirement("ResultType")]
    public class Error<TValue> : Result<TValue>
    {
        public string Message { get; }

        public Error(string message)
        {
            Message = message;
        }
    }

    [FeatureRequirement("ResultType")]
    public sealed class Error<TValue, TError> : Result<TValue, TError>
    {
        /// <summary>
        /// The error payload is typed by TError, though it shares the name Value with the OK side's
        /// TValue.
        /// </summary>
        public TError Value { get; }
        public string Message { get; }

        public Error(TError value, string message)
        {
            Value = value;
            Message = message;
        }
    }
}
