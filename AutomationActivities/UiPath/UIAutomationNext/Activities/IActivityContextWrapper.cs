using System.Activities;
using UiPath.Activities.RuntimeGovernance;
using UiPath.Shared.Orchestrator;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// What the activities need of their execution context, whether a workflow context or a coded workflow.
    /// </summary>
    internal interface IActivityContextWrapper
    {
        Guid WorkflowInstanceId { get; }

        string ActivityInstanceId { get; }

        T GetExtension<T>() where T : class;

        void ApplyPropertySettings(object activity);

        object GetContextItem(bool checkAppCard = true);

        IReadOnlyDictionary<string, object> GetProperties();

        T GetSettingOrDefault<T>(string settingKey, T defaultValue);

        /// <summary>
        /// There is one overload per argument kind, and only InArgument has a matching Set, so an
        /// InOutArgument can be read but not written through this interface.
        /// </summary>
        T Get<T>(InArgument<T> argument);

        T Get<T>(InOutArgument<T> argument);

        void Set<T>(InArgument<T> argument, T value);

        IGovernanceService GetGovernanceService();

        IHealingAgentGovernanceService GetHealingAgentGovernanceService();

        IAccessProvider CreateAccessProvider();

        void LoadProjectSettings(IRuntimeProjectSettingsService service);

        object FindDataContextProperty(string propertyName, bool ignoreCase);

        object GetCrossWorkflowProperty(string propertyName);

        /// <summary>
        /// System.Activities no-persist handle: with enter true, persistence is blocked until a
        /// matching call with enter false, so calls must pair.
        /// </summary>
        void UpdatePersistHandle(Variable<NoPersistHandle> handleVariable, bool enter);

        ILogger CreateRobotLogger(Lazy<IRuntimeLoggerFactory> service);

        ILogger CreateRuntimeProxyLogger(Lazy<IRuntimeLoggerFactory> service);
    }
}
