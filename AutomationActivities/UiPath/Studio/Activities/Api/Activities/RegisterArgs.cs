using System;
using System.Activities;
using System.Text;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents data required to register an implementation of type <see cref="Activity" />.
/// </summary>
[FeatureRequirement("ActivityFactoryV3")]
public sealed class RegisterArgs
{
    /// <summary>
    /// Initializes a new <see cref="RegisterArgs" /> class.
    /// </summary>
    /// <param name="activityType">The type of the activity what is registered to the factory.</param>
    /// <param name="activityDataId">The id of the activity.</param>
    public RegisterArgs(Type activityType, string activityDataId)
    {
        // Neither argument is checked, so a null type or id is stored as given. Both have no
        // setter and stay fixed for the life of the object. The factory delegates start null and
        // are set through an object initializer, as in the FactoryV4 samples. FactoryV3 and
        // FactoryV4 differ in return type: the V4 delegate returns a Task, so the activity can be
        // built asynchronously.
        ActivityType = activityType;
        ActivityDataId = activityDataId;
    }

    /// <summary>
    /// Gets the identifier associated with the activity the factory registers.
    /// </summary>
    public string ActivityDataId { get; }

    /// <summary>
    /// Gets the type of the activity the factory registers.
    /// </summary>
    public Type ActivityType { get; }
    
    /// <summary>
    /// Gets or sets a deferred void method used to create a concrete instance of a type type derived from<see cref="Activity" />.
    /// </summary>
    public Func<string, Activity> FactoryV1 { get; set; }

    /// <summary>
    /// Gets or sets a function used to create a concrete instance of a type type derived from<see cref="Activity" />.
    /// </summary>
    public Func<string, Activity> FactoryV3 { get; set; }

    /// <summary>
    /// Gets or sets a function used to create a concrete instance of a type type derived from<see cref="Activity" />.
    /// Can be used in media based scenarios e.g. adding images.
    /// </summary>
    /// <remarks>
    /// <strong>Unless the activity implements an optional interface(e.g. a constraint from UiPath.UIAutomationNext.Activities.Actions.Search,
    /// or has a dependency on one (e.g. implements <see cref="IObjectDependencies" /> and has an optional search constraint needed),
    /// it is necessary to set both this and <see cref="FactoryV3" />.</strong>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// When the activity does not implement an optional interface, or have optional search constraints, the difference between the two
    /// is always <see cref="StringBuilder" /> versus <see cref="string" />-based serialization.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <example>
    /// Code sample:
    /// <code>
    /// var activityFactory = (ActivityFactoryRoot)serviceProvider.GetService&lt;IDocumentManagementService&gt;().ExtractActivityFactory();
    /// activityFactory.Register(new RegisterArgs(typeof(WebBrowserActivity), WebBrowserActivity.ActivityId) { FactoryV4 = payload => Task.FromResult((Activity)WebBrowserActivity.FromPayload(payload, serviceProvider)) });
    /// </code>
    /// </example>
    /// <example>
    /// Code sample:
    /// <code>
    /// var activityFactory = ((ActivityFactoryRoot)serviceProvider.GetService&lt;IDocumentManagementService&gt;().ExtractActivityFactory());
    /// activityFactory.Register(new RegisterArgs(typeof(Ocr), Ocr.ActivityId) { FactoryV4 = payload => Task.FromResult((Activity)Transcript.FromPayload(payload, null)) });
    /// </code>
    /// </example>
    [FeatureRequirement("ActivityFactoryV4")]
    public Func<string, Task<Activity>> FactoryV4 { get; set; }
}
