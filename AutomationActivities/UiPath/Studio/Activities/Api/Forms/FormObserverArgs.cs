/*
 * Asynchronous form callbacks: one receives the metadata of a saved form, the other takes no
 * arguments when the available forms change.
 */
using UiPath.Api.Attributes;
using System;
using System.Threading.Tasks;

namespace UiPath.Studio.Activities.Api.Forms;

[FeatureRequirement("FormsV1")]
public sealed class FormObserverArgs
{
    public Func<FormMetadata, Task> OnFormSaved { get; set; }

    public Func<Task> OnAvailableFormsChanged { get; set; }
}
