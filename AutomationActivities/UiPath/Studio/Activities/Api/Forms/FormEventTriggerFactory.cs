/*
 * A named trigger factory whose CreateDelegate asynchronously builds a workflow Activity from
 * FormEventTriggerFactoryArgs, which carry a form and an element id.
 */
using UiPath.Api.Attributes;
using System;
using System.Activities;
using System.Threading.Tasks;

namespace UiPath.Studio.Activities.Api.Forms;

[FeatureRequirement("FormsV1")]
public sealed class FormEventTriggerFactory
{
    public string DisplayName { get; set; }
    public string Id { get; set; }

    public Func<FormEventTriggerFactoryArgs, Task<Activity>> CreateDelegate { get; set; }
}
