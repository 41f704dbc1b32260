/*
 * Adapts a workflow ActivityContext to IActivityContextWrapper so the rest of the code can work
 * through an interface. Most members forward to extension methods on the wrapped context. The
 * workflow and activity instance ids are copied at construction, so a null context gives
 * Guid.Empty and a null ActivityInstanceId. Members that need a NativeActivityContext check for it
 * at call time.
 */
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using UiPath.Activities.Contracts;
using UiPath.Activities.RuntimeGovernance;
using UiPath.Core.Activities;
using UiPath.Shared.Activities;
using UiPath.Shared.Contracts;
using UiPath.Shared.Orchestrator;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities
{
    internal class ActivityContextWrapper : IActivityContextWrapper
    {
        private readonly ActivityContext _context;

        public ActivityContextWrapper(ActivityContext context)
        {
            _context = context;
            WorkflowInstanceId = context?.WorkflowInstanceId ?? Guid.Empty;
            ActivityInstanceId = context?.ActivityInstanceId;
        }

        public Guid WorkflowInstanceId { get; }

        public string ActivityInstanceId { get; }

        public T GetExtension<T>() where T : class => _context.GetExtension<T>();

        public void ApplyPropertySettings(object activity) => _context.ApplyPropertySettings(activity);

        public object GetContextItem(bool checkAppCard = true) => _context.GetContextItem(true);

        /// <summary>
        /// Expects the data context to be a CustomTypeDescriptor and maps each property name to its
        /// current value. ToDictionary throws if two descriptors share a name.
        /// </summary>
        public IReadOnlyDictionary<string, object> GetProperties() => ((CustomTypeDescriptor)_context.DataContext).GetProperties().OfType<PropertyDescriptor>()
            .ToDictionary(p => p.Name, _ => _.GetValue(_context.DataContext));

        public T GetSettingOrDefault<T>(string settingKey, T defaultValue) => _context.GetSettingOrDefault(settingKey, defaultValue);

        public T Get<T>(InArgument<T> argument) => _context.GetValue(argument);

        public T Get<T>(InOutArgument<T> argument) => _context.GetValue(argument);

        public void Set<T>(InArgument<T> argument, T value) => argument.Set(_context, value);

        public IGovernanceService GetGovernanceService() => _context.GetGovernanceService();

        public IHealingAgentGovernanceService GetHealingAgentGovernanceService() => _context.GetHealingAgentGovernanceService();

        public IAccessProvider CreateAccessProvider() => new AccessProviderFactory().CreateAccessProvider(_context);

        public UiPath.Shared.Contracts.Private.PrivateRuntimeContract LegacyContract(string featureName) => _context.LegacyContract(featureName);

        public RuntimeContract RuntimeContract(string featureName) => _context.RuntimeContract(featureName);

        public void LoadProjectSettings(IRuntimeProjectSettingsService service) => _context.LoadProjectSettings(service);

        /// <summary>
        /// Execution properties of a native context are searched first, by exact name; the
        /// ignoreCase flag applies only to the data context lookup that follows. Returns null when
        /// neither source has the name.
        /// </summary>
        public object FindDataContextProperty(string propertyName, bool ignoreCase)
        {
            if (_context is NativeActivityContext nativeActivityContext)
            {
                var propValue = nativeActivityContext.Properties.Find(propertyName);
                if (propValue != null)
                    return propValue;
            }

            var properties = ((CustomTypeDescriptor)_context.DataContext).GetProperties();
            var value = properties.Find(propertyName, ignoreCase);
            return value?.GetValue(_context.DataContext);
        }

        public object GetCrossWorkflowProperty(string propertyName)
        {
            var workflowRuntime = _context.GetExtension<IWorkflowRuntime>();
            // Without the CrossWorkflowProperties feature the result is null. A stored value that
            // isn't a string also yields null.
            if (workflowRuntime?.HasFeature("CrossWorkflowProperties") == true)
            {
                return GetUserDataFolderPathInternal(_context, workflowRuntime, propertyName);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetUserDataFolderPathInternal(ActivityContext context, IWorkflowRuntime workflowRuntime, string propertyName)
            => workflowRuntime.CrossWorkflowProperties?.Get(context, propertyName) as string;


        /// <summary>
        /// A null handle is a no-op. Otherwise a NativeActivityContext is required, and enter=true
        /// blocks workflow persistence until the matching exit call.
        /// </summary>
        public void UpdatePersistHandle(Variable<NoPersistHandle> handleVariable, bool enter)
        {
            var persistHandle = handleVariable.Get(_context);
            if (persistHandle == null)
                return;

            if (_context is not NativeActivityContext context)
                throw new InvalidOperationException("Context must be NativeActivityContext");

            if (enter)
                persistHandle.Enter(context);
            else
                persistHandle.Exit(context);
        }

        /// <summary>
        /// Reading Value creates the lazy factory on first use; a null factory gives a null logger.
        /// </summary>
        public ILogger CreateRobotLogger(Lazy<IRuntimeLoggerFactory> service)
        {
            return service.Value?.CreateRobotLogger(_context);
        }

        public ILogger CreateRuntimeProxyLogger(Lazy<IRuntimeLoggerFactory> service)
        {
            return service.Value?.CreateRuntimeProxyLogger(_context);
        }
    }
}
