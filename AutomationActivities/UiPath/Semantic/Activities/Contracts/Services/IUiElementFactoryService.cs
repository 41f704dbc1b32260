/*
 * Resolves a selector string to an element asynchronously; timeout defaults to 0.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.Core;

namespace UiPath.Semantic.Activities.Contracts.Services;

public interface IUiElementFactoryService
{
    Task<UiElement> FromSelectorAsync(string selector, int timeout = 0, CancellationToken token = default);
}
