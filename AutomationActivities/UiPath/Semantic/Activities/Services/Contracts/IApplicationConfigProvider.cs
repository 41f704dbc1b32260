/*
 * Declares two asynchronous ways to obtain a Config: from IndicateElementData or from an
 * application string.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IApplicationConfigProvider
{
    Task<Config> GetConfiguration(IndicateElementData requestIndicateData);

    Task<Config> GetConfiguration(string application);
}
