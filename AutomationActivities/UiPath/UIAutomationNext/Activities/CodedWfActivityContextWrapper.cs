/*
 * Supplies an activity context for coded workflows, where no workflow-hosted context exists. Its
 * identity comes from an optional wrapped context, or from a fresh GUID when there is none.
 * Services are looked up through an optional service resolver. Argument reads are answered first
 * from a variables dictionary given at construction, and otherwise by normal argument evaluation.
 * Several members return null or the supplied default, or do nothing. LegacyContract wraps the
 * resolved workflow runtime in the companion contract class below.
 */
using System.Activities;
using System.Activities.Expressions;
using System.Text.RegularExpressions;
using UiPath.Platform;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Orchestrator;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

#nullable enable
namespace UiPath.UIAutomationNext.Activities;

internal class CodedWfActivityContextWrapper : IActivityContextWrapper
{
    public Guid WorkflowInstanceId { get; }

    public string ActivityInstanceId { get; }

    public void ApplyPropertySettings(object activity)
    {
    }

    public IAccessProvider CreateAccessProvider()
    {
        return null;
    }

    public ILogger? CreateRobotLogger(Lazy<IRuntimeLoggerFactory> service)
    {
        return service.Value?.CreateRobotLogger(this);
    }

    public ILogger? CreateRuntimeProxyLogger(Lazy<IRuntimeLoggerFactory> service)
    {
        return service.Value?.CreateRuntimeProxyLogger(this);
    }

    /// <summary>
    /// Ignores both parameters and returns the application card list, which holds zero or one
    /// entry.
    /// </summary>
    public object? FindDataContextProperty(string? propertyName, bool ignoreCase)
    {
        return _applicationCardRuntimes;
    }

    public object? GetCrossWorkflowProperty(string propertyName)
    {
        return null;
    }

    /// <summary>
    /// Shared by every instance built without variables, so it must not be written through
    /// GetProperties.
    /// </summary>
    private static readonly Dictionary<string, object> s_emptyDictionary = new Dictionary<string, object>();


    /// <summary>
    /// The activity instance id falls back to the wrapped context's id when the argument is null or
    /// empty. Without a wrapped context, each wrapper gets its own new workflow GUID. Variable
    /// values are stored as object so that Get can pass them to Convert.ChangeType.
    /// </summary>
    internal CodedWfActivityContextWrapper(
        IActivityContextWrapper? contextWrapper,
        UiPath.Platform.IServiceResolver? serviceResolver,
        UiPath.UIAutomationNext.IApplicationCardRuntimeData? applicationCardRuntime,
        IDictionary<string, string>? variables,
        string activityInstanceId)
    {
        _contextWrapper = contextWrapper;
        WorkflowInstanceId = contextWrapper?.WorkflowInstanceId ?? Guid.NewGuid();
        ActivityInstanceId = activityInstanceId.IsNullOrEmpty() ? contextWrapper?.ActivityInstanceId : activityInstanceId;
        _serviceResolver = serviceResolver;
        _applicationCardRuntimes = applicationCardRuntime == null ? new List<UiPath.UIAutomationNext.IApplicationCardRuntimeData>() : new List<UiPath.UIAutomationNext.IApplicationCardRuntimeData> { applicationCardRuntime };
        _variables = variables.IsNullOrEmpty()
            ? s_emptyDictionary
            : variables!.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
    } 

    /// <summary>
    /// Matches text such as string.Format("a{0}b{1}", x, y), capturing "a{0}b{1}" as format and x,
    /// y as separate captures of value. At least one argument is required, and each must follow a
    /// comma and exactly one space. The match is not anchored, so it can occur inside longer text.
    /// </summary>
    private static readonly Regex _stringFormatParsingExpression = new Regex(@"(?:string\.Format\(""(?<format>.*?))""(?:, (?<value>\w+))+\)", RegexOptions.Compiled);
    private readonly IList<UiPath.UIAutomationNext.IApplicationCardRuntimeData> _applicationCardRuntimes;
    private readonly IActivityContextWrapper? _contextWrapper;
    private readonly UiPath.Platform.IServiceResolver? _serviceResolver;
    private readonly Dictionary<string, object?> _variables;

    /// <summary>
    /// Resolves a text expression in three steps. First, the whole text is tried as a variable
    /// name: expression "x" with variables {"x":"5"} and T=int gives 5. Next, it is tried as a
    /// string.Format call over variables. Finally, the argument is evaluated normally.
    /// </summary>
    public T Get<T>(InArgument<T> argument)
    {
        if (IsStringExpression(argument?.Expression, out var expressionValue))
        { 
            if (!string.IsNullOrEmpty(expressionValue) 
                && _variables.TryGetValue(expressionValue!, out var value))
                return (T)Convert.ChangeType(value, typeof(T));

            var match = _stringFormatParsingExpression.Match(expressionValue!);
            if (match.Success)
            {
                var captureCollections = match.Groups["value"].Captures;
                var values = new object[captureCollections.Count];
                for (var g = 0; g < captureCollections.Count; g++)
                {
                    var variableName = captureCollections[g].Value;
                    // Names missing from the variables are inserted literally. For
                    // string.Format("{0}-{1}", a, b) with only {"a":"1"}, the result is "1-b".
                    values[g] = _variables.TryGetValue(variableName, out var val) ? val : variableName;
                }

                // The format text is used as captured, and an index beyond the captured count
                // makes string.Format throw.
                return (T)Convert.ChangeType(string.Format(match.Groups["format"].Value, values), typeof(T));
            }
        }

        // Reached for non-text expressions, and for text that matched neither a variable nor the
        // pattern. Evaluation failure yields default(T).
        if (!UiPath.Shared.Activities.InArgumentExtensions.TryGetInArgumentValue(argument, out var evaluatedValue))
            return default(T)!;
        return evaluatedValue;
    }

    /// <summary>
    /// True only for an ITextExpression with non-empty text; a null activity gives false.
    /// </summary>
    private static bool IsStringExpression(Activity? activity, out string? expressionText)
    {
        expressionText = (activity as ITextExpression)?.ExpressionText;
        return !string.IsNullOrEmpty(expressionText);
    }

    /// <summary>
    /// InOut arguments skip the variable lookup and are only evaluated.
    /// </summary>
    public T Get<T>(InOutArgument<T> argument)
    {
        if (UiPath.Shared.Activities.InArgumentExtensions.TryGetInOutArgumentValue(argument, out var evaluatedValue))
            return evaluatedValue;
        return default(T)!;
    }

    public object? GetContextItem(bool checkAppCard = true)
    {
        return null;
    }

    /// <summary>
    /// Returns null when no service resolver was supplied or nothing is registered for T.
    /// </summary>
    public T? GetExtension<T>()
        where T : class
    {
        return Resolve<T>();
    }

    public UiPath.Activities.RuntimeGovernance.IGovernanceService? GetGovernanceService()
    {
        return Resolve<UiPath.Activities.RuntimeGovernance.IGovernanceService>();
    }

    public UiPath.Activities.RuntimeGovernance.IHealingAgentGovernanceService? GetHealingAgentGovernanceService()
    {
        return Resolve<UiPath.Activities.RuntimeGovernance.IHealingAgentGovernanceService>();
    }

    /// <summary>
    /// Ignores the key and always returns the caller's default.
    /// </summary>
    public T GetSettingOrDefault<T>(string settingKey, T defaultValue)
    {
        return defaultValue;
    }

    public void LoadProjectSettings(IRuntimeProjectSettingsService service)
    {
        // Does nothing when the wrapper was built without a wrapped context.
        _contextWrapper?.LoadProjectSettings(service);
    }

    public UiPath.Shared.Contracts.Private.PrivateRuntimeContract LegacyContract(string featureName)
    {
        // Wraps whatever the resolver returns for the workflow runtime, without checking it.
        return new CodedWfPrivateRuntimeContract(featureName, Resolve<UiPath.Activities.Contracts.IWorkflowRuntime>()!);
    }

    public UiPath.Shared.Contracts.RuntimeContract RuntimeContract(string featureName)
    {
        return new UiPath.Shared.Contracts.RuntimeContract(Resolve<IExecutorRuntime>()!, featureName);
    }

    /// <summary>
    /// Written values are discarded, so a later Get does not see them.
    /// </summary>
    public void Set<T>(InArgument<T> argument, T value)
    { }

    public void UpdatePersistHandle(Variable<NoPersistHandle> handleVariable, bool enter)
    { }

    private T? Resolve<T>()
        where T : class
    {
        return _serviceResolver?.Resolve<T>();
    }
    
    /// <summary>
    /// Returns the constructor's variables as object values, or the shared empty dictionary.
    /// </summary>
    public IReadOnlyDictionary<string, object?> GetProperties()
    {
        return _variables;
    }
}

/// <summary>
/// Passes null to the base constructor and supplies the workflow runtime through the overrides
/// instead.
/// </summary>
internal class CodedWfPrivateRuntimeContract : UiPath.Shared.Contracts.Private.PrivateRuntimeContract
{
    public CodedWfPrivateRuntimeContract(
        string featureName, UiPath.Activities.Contracts.IWorkflowRuntime contract)
        : base(null, featureName)
    {
        _contract = contract;
    }

    protected override Type GetContractType()
    {
        return typeof(UiPath.Activities.Contracts.IWorkflowRuntime);
    }

    protected override bool HasFeature(string featureName)
    {
        // Feature checks go straight to the wrapped runtime.
        return _contract!.HasFeature(featureName);
    }

    protected override object? GetContractInstance()
    {
        return _contract;
    }

    private UiPath.Activities.Contracts.IWorkflowRuntime? _contract;

    /// <summary>
    /// Hands out the raw wrapped runtime.
    /// </summary>
    internal override UiPath.Activities.Contracts.IWorkflowRuntime? UnSafe()
    {
        return _contract;
    }
}
