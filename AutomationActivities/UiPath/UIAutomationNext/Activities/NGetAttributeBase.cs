using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Reads the value of one attribute of the target element; the forms of the activity hand the
/// value on as they type their result.
/// </summary>
public abstract class NGetAttributeBase : TargetBase
{
    private readonly Lazy<IDriverService> _driverService;

    internal NGetAttributeBase(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _driverService = CreateService<IDriverService>(serviceResolver);
    }

    /// <summary>
    /// The name of the attribute to read.
    /// </summary>
    [RequiredArgument]
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyAttribute))]
    [LocalizedDescription(nameof(Resources.PropertyAttributeDescription))]
    [DefaultValue(null)]
    public InArgument<string> Attribute { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        var attribute = UiNodeAttribute.From(Attribute.Get(context));
        var node = await SearchNodeAsync(runtimeContext, cancellationToken);
        var value = await _driverService.Value.GetAttributeAsync(node, attribute, true, TimeoutToken.FromCancellationToken(cancellationToken));
        return new ActivityResult<object>(runtimeContext, node, value);
    }
}
