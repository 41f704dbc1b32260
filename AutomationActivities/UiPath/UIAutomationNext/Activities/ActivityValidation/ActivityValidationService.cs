/*
 * Collects activity validators and constraint providers and applies them to activities at design
 * time; while the environment reports runtime, validation and constraint queries yield nothing.
 * Validators live either in a global list, used for every activity, or in lists keyed by activity
 * type. GetValidators yields the global ones first, then those for the activity's type. The
 * metadata overloads turn each message into a workflow ValidationError. Constraint providers are
 * matched to an activity type by assignability, and each type's match is cached on first use.
 */
using System;
using System.Activities;
using System.Activities.Validation;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class ActivityValidationService : IActivityValidationService, IService
{
    private readonly IEnvironmentExecutionService _environmentExecutionService;
    /// <summary>
    /// Validators registered without a type run for every activity; GetValidators still yields them
    /// when the activity is null.
    /// </summary>
    private readonly List<IActivityValidator> _validators = new List<IActivityValidator>();

    /// <summary>
    /// GetValidators looks up generic activities by their generic type definition, so a validator
    /// for one must be registered under the open generic type, not a closed one.
    /// </summary>
    private readonly Dictionary<Type, List<IActivityValidator>> _validatorsByType =
        new Dictionary<Type, List<IActivityValidator>>();

    private readonly List<Tuple<Type, IActivityConstraintProvider>> _constraintsProviders =
        new List<Tuple<Type, IActivityConstraintProvider>>();

    /// <summary>
    /// Matching providers per exact activity type, built lazily from _constraintsProviders by
    /// GetCachedConstraints on the first lookup of that type.
    /// </summary>
    private readonly ConcurrentDictionary<Type, IActivityConstraintProvider[]> _constraintsProvidersByType =
        new ConcurrentDictionary<Type, IActivityConstraintProvider[]>();

    public ActivityValidationService(IEnvironmentExecutionService environmentExecutionService)
    {
        _environmentExecutionService = environmentExecutionService;
    }

    /// <summary>
    /// Yields global validators first, then the per-type lists; a validator registered under
    /// several types appears once per registration.
    /// </summary>
    public IEnumerable<IActivityValidator> Validators
    {
        get
        {
            foreach (var validator in _validators)
            {
                yield return validator;
            }

            foreach (var validatorWithType in _validatorsByType)
            {
                foreach (var validator in validatorWithType.Value)
                {
                    yield return validator;
                }
            }
        }
    }

    /// <summary>
    /// Null or disabled validators are dropped silently, and a second global validator of the same
    /// concrete type throws. The check compares exact runtime types, so a subclass of a registered
    /// validator is still accepted.
    /// </summary>
    public void Register(IActivityValidator validator)
    {
        if (validator == null || !validator.IsEnabled)
        {
            return;
        }

        var validatorType = validator.GetType();
        var existingValidator = _validators.FirstOrDefault(instance => instance.GetType() == validatorType);

        if (existingValidator != null)
        {
            throw new InvalidOperationException(
                $"Cannot add multiple Validators of the same type. {validatorType}");
        }

        _validators.Add(validator);
    }

    public void Register<T>(IActivityValidator validator) where T : Activity
    {
        Register(typeof(T), validator);
    }

    /// <summary>
    /// Duplicates are rejected only within this activity type's list. The same validator type can
    /// still be registered under other activity types or globally. For example, registering one
    /// validator class for two activity types adds it to both lists.
    /// </summary>
    public void Register(Type type, IActivityValidator validator)
    {
        if (validator == null || !validator.IsEnabled)
        {
            return;
        }

        if (!_validatorsByType.TryGetValue(type, out var list))
        {
            list = new List<IActivityValidator>();
            _validatorsByType[type] = list;
        }
        else
        {
            var validatorType = validator.GetType();
            var existingValidator = list.FirstOrDefault(instance => instance.GetType() == validatorType);

            if (existingValidator != null)
            {
                throw new InvalidOperationException(
                    $"Cannot add multiple Validators of the same type. {validatorType}");
            }
        }

        list.Add(validator);
    }

    public void Validate(ActivityMetadata metadata, Activity activity)
    {
        Validate(activity).ForEach(avm => metadata.AddValidationError(ValidationMessageToValidationError(avm)));
    }

    public void Validate(CodeActivityMetadata metadata, Activity activity)
    {
        Validate(activity).ForEach(avm => metadata.AddValidationError(ValidationMessageToValidationError(avm)));
    }

    public void Validate(NativeActivityMetadata metadata, Activity activity)
    {
        Validate(activity).ForEach(avm => metadata.AddValidationError(ValidationMessageToValidationError(avm)));
    }

    /// <summary>
    /// Returns true when no validator of exact type T yields a message. It is also true at runtime
    /// and when no validator of type T is registered.
    /// </summary>
    public bool Validate<T>(Activity activity) where T : IActivityValidator
    {
        return !Validate(activity, typeof(T)).Any();
    }

    /// <summary>
    /// The runtime check runs on first enumeration, because the method is an iterator. Each cached
    /// provider is asked for constraints on this activity instance.
    /// </summary>
    public IEnumerable<Constraint> GetConstraints(Activity activity)
    {
        if (_environmentExecutionService.IsRuntime)
        {
            yield break;
        }

        foreach (var constraintProvider in GetCachedConstraints(activity.GetType()))
        {
            foreach (var constraint in constraintProvider.GetConstraints(activity))
            {
                yield return constraint;
            }
        }
    }

    public IEnumerable<IActivityConstraintProvider> ConstraintProviders =>
        _constraintsProviders.Select(s => s.Item2);

    /// <summary>
    /// Through GetConstraints(Type), the provider covers T and every type assignable to T.
    /// </summary>
    public void Register<T>(IActivityConstraintProvider provider)
    {
        _constraintsProviders.Add(new Tuple<Type, IActivityConstraintProvider>(typeof(T), provider));
    }

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        return _environmentExecutionService.IsRuntime
            ? Enumerable.Empty<ActivityValidationMessage>()
            : GetValidators(activity).SelectMany(validator => validator.Validate(activity));
    }

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity, Type type)
    {
        return _environmentExecutionService.IsRuntime
            ? Enumerable.Empty<ActivityValidationMessage>()
            : GetValidators(activity).Where(validator => validator.GetType() == type)
                .SelectMany(validator => validator.Validate(activity));
    }

    /// <summary>
    /// Global validators come first, so their messages precede the type-specific ones.
    /// </summary>
    private IEnumerable<IActivityValidator> GetValidators(Activity activity)
    {
        foreach (var validator in _validators)
        {
            yield return validator;
        }

        if (activity == null)
        {
            yield break;
        }

        var activityType = activity.GetType();

        // Maps a closed generic activity to its open definition, so one registration covers every
        // type argument.
        if (activityType.IsGenericType)
        {
            activityType = activityType.GetGenericTypeDefinition();
        }

        if (_validatorsByType.TryGetValue(activityType, out var validators))
        {
            foreach (var validator in validators)
            {
                yield return validator;
            }
        }
    }

    private IEnumerable<IActivityConstraintProvider> GetCachedConstraints(Type type)
    {
        // Under concurrent first access GetOrAdd may run the factory more than once, but only one
        // array is stored.
        return _constraintsProvidersByType.GetOrAdd(type, t => GetConstraints(t).ToArray());
    }

    private IEnumerable<IActivityConstraintProvider> GetConstraints(Type type)
    {
        foreach (var tuple in _constraintsProviders)
        {
            // Matches T itself and any type derived from it or implementing it.
            if (tuple.Item1 == type || tuple.Item1.IsAssignableFrom(type))
            {
                yield return tuple.Item2;
            }
        }
    }

    /// <summary>
    /// Only ActivityValidationType.Warning becomes a warning; every other type becomes an error
    /// tied to PropertyName.
    /// </summary>
    private static ValidationError ValidationMessageToValidationError(ActivityValidationMessage message)
    {
        return new ValidationError(message.Message, message.Type == ActivityValidationType.Warning,
            message.PropertyName);
    }
}
