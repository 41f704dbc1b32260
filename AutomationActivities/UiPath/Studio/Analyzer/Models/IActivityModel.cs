using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.PackageBindings;

namespace UiPath.Studio.Analyzer.Models
{
    /// <summary>
    /// This is a read-only snapshot of an activity for analyzer rules. Members tagged with higher
    /// analyzer feature levels exist only when the host supports them.
    /// </summary>
    public interface IActivityModel : IVariableContainer, IExpressionContainer
    {
        /// <summary>
        /// Get the delegate variables defined in the activity. For example, the Body variable in Invoke activity.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV4)]
        IReadOnlyCollection<IVariableModel> DelegateArguments { get; }

        /// <summary>
        /// Get the arguments defined in the activity.
        /// </summary>
        IReadOnlyCollection<IArgumentModel> Arguments { get; }

        /// <summary>
        /// Get the arguments that are defined by the activity.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV6)]
        IReadOnlyCollection<IArgumentModel> InternalArguments { get; }

        /// <summary>
        /// Get the properties defined in the activity.
        /// </summary>
        IReadOnlyCollection<IPropertyModel> Properties { get; }

        /// <summary>
        /// Get the properties that are defined by the activity.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV6)]
        IReadOnlyCollection<IPropertyModel> InternalProperties { get; }

        /// <summary>
        /// Get the immediate child activity list.
        /// </summary>
        IReadOnlyCollection<IActivityModel> Children { get; }
        
        /// <summary>
        /// Get the parent activity of the current activity.
        /// </summary>
        IActivityModel Parent { get; }
        
        /// <summary>
        /// Get the context of the current activity.
        /// </summary>
        IActivityContext Context { get; }

        /// <summary>
        /// These exist only when the object repository feature is present.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
        IReadOnlyCollection<string> ObjectReferences { get; }

        [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
        bool SupportsObjectReferences { get; }

        /// <summary>
        /// This says whether the activity can take part in object sync.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.SyncObjectsV1)]
        bool SupportsSyncObjects { get; }

        /// <summary>
        /// Gets the corresponding name of this activity in the toolbox.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV6)]
        string ToolboxName { get; }

        /// <summary>
        /// The Type member is a string, not a System.Type.
        /// </summary>
        string Type { get; }
        
        IReadOnlyCollection<IVariableModel> Variables { get; }

        /// <summary>
        /// Note that this property contains the Annotation string only for the activities which can have annotations.
        /// For example for flowchart activity, sequence activity , etc.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV9)]
        string AnnotationText { get; }

        /// <summary>
        /// This exists only from WorkflowAnalyzerV17.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV17)]
        bool IsRootOrActivityContainer { get; }

        /// <summary>
        /// This is obsolete because from PackageBindingsV4 an activity can have several bindings.
        /// Use PackageBindings instead.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.PackageBindingsV1)]
        [System.Obsolete("From PackageBindingsV4, an activity can have multiple associated package bindings")]
        IPackageBindingModel PackageBinding { get; }
        
        [FeatureRequirement(FeaturesSupport.PackageBindingsV4)]
        IEnumerable<IPackageBindingModel> PackageBindings { get; }

        /// <summary>
        /// This member is settable, unlike most members of the model.
        /// </summary>
        [FeatureRequirement("DynamicActivitiesv1")]
        string UiPathActivityTypeId { get; set; }
    }
}
