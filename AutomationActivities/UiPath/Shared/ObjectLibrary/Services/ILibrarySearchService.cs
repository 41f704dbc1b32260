/*
 * Searches the library for a node of a given type, using a repository supplied as a settable task
 * and a content-compatibility predicate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal interface ILibrarySearchService
    {
        Task<DesignRepository> Repository { get; set; }

        Task<string> Search(object node, string type, SerializationInfo serInfo, CancellationToken ct);

        Func<string, bool> OnIsContentCompatible { get; set; }
    }
}
