using UiPath.UIAutomationNext.API.Enums;
using System;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Request for mapping a source <see cref="Schema"/> to a destination <see cref="Schema"/>.
/// </summary>
internal record MatchSchemaRequest
{
    /// <summary>The <see cref="Schema"/> that will be used for Mapping (i.e. Source).</summary>
    public Schema SourceSchema { get; init; }

    /// <summary>The <see cref="Schema"/> that the <see cref="SourceSchema"/> will be mapped to.</summary>
    public Schema DestinationSchema { get; init; }

    /// <summary>The initial <see cref="Models.SchemaMatching"/> that can be used to seed state for schema matching.</summary>
    public SchemaMatching? SchemaMatching { get; init; }

    /// <summary>The user may request the opportunity to review changes to the <see cref="SourceSchema"/>. Request will be sent out via this callback.</summary>
    public Action<SchemaMatching>? ProcessUserConfirmation { get; init; }

    /// <summary>The <see cref="PasteOperationMapperBehavior"/> that defines how the <see cref="SourceSchema"/> was mapped.</summary>
    public PasteOperationMapperBehavior MapperBehavior { get; init; }
}
