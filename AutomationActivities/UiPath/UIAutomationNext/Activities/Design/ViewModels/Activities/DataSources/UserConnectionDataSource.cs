using System;
using System.Activities.DesignViewModels;
using System.Activities.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Studio.Activities.Api.OnlineServices;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Orchestrator.Rest;
using UiPath.UIAutomationNext.Services.UserData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources
{
    /// <summary>
    /// The user data connections of the Orchestrator that the designer is signed in to. The list is
    /// read once and kept; paging and search work on the kept list until it is refreshed.
    /// </summary>
    internal class UserConnectionDataSource : IDynamicDataSourceBuilder
    {
        private readonly IOrchestratorConfiguration _orchestratorConfiguration;
        private readonly IUserDataConnectionServiceFactory _serviceFactory;
        private readonly IDataSourceConfigured<UserDataConnection> _configuredDataSource;
        private List<UserDataConnection> _connections;

        public UserConnectionDataSource(IOrchestratorConfiguration orchestratorConfiguration, IUserDataConnectionServiceFactory serviceFactory)
        {
            _orchestratorConfiguration = orchestratorConfiguration;
            _serviceFactory = serviceFactory;
            _configuredDataSource = DataSourceBuilder<UserDataConnection>.WithId(c => c.Id).WithLabel(c => c.Name);
        }

        /// <summary>
        /// The connection stored in the activity; it stays selectable when the list lacks it.
        /// </summary>
        public UserDataConnection ExtraConnection { get; set; }

        public IUserDataConnectionService UserConnectionService { get; private set; }

        /// <summary>
        /// Reads the list from Orchestrator when it was never read or when forced. Without an
        /// Orchestrator configuration there is nothing to read from.
        /// </summary>
        public async Task RefreshConnectionsAsync(bool force, CancellationToken cancellationToken)
        {
            if (_connections is not null && !force)
            {
                return;
            }

            UserConnectionService ??= _serviceFactory.CreateUserDataConnectionService(CreateOrchestratorContext());
            var connections = await UserConnectionService.GetConnectionsAsync(cancellationToken);
            _connections = connections?.ToList() ?? new();
        }

        public Task<long?> GetUserFolderIdAsync() => UserConnectionService.GetUserFolderIdAsync(CancellationToken.None);

        /// <summary>
        /// Looks only in the list last read; null when the id is not there.
        /// </summary>
        public UserDataConnection GetConnection(string connectionId) => _connections?.FirstOrDefault(c => c.Id == connectionId);

        public bool SupportsFeature(string feature) => feature == "FindFeature";

        public IDataSourceConfig GetCurrentConfig() => _configuredDataSource.GetCurrentConfig();

        public async ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, int skip, CancellationToken ct = default)
        {
            // The first page with no search reads the list again, as opening the dropdown does.
            await RefreshConnectionsAsync(skip == 0 && string.IsNullOrWhiteSpace(searchText), ct);

            var connections = _connections.ToList();
            if (ExtraConnection is not null && !connections.Any(c => c.Id == ExtraConnection.Id))
            {
                connections.Add(ExtraConnection);
            }

            searchText ??= string.Empty;
            var filtered = connections
                .Where(c => c.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                .Skip(skip)
                .Take(limit)
                .ToList();
            return _configuredDataSource.WithData(filtered).Build();
        }

        public ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, CancellationToken ct = default)
        {
            throw new NotSupportedException();
        }

        public ValueTask<object> FindSelection(string[] values)
        {
            var id = values?.FirstOrDefault();
            var connection = GetConnection(id) ?? (ExtraConnection?.Id == id ? ExtraConnection : null);
            return new ValueTask<object>(connection);
        }

        private OrchestratorContext CreateOrchestratorContext()
        {
            if (_orchestratorConfiguration is null)
            {
                throw new OrchestratorNotConnectedException();
            }

            return new OrchestratorContext
            {
                DefaultHeaders = _orchestratorConfiguration.ExtendedSettings?.ToDictionary(s => s.Key, s => s.Value)
            };
        }
    }
}
