using System;

using UiPath.Api.Attributes;
using System.Runtime.CompilerServices;

namespace UiPath.Studio.Activities.Api
{
    /// <summary>
    /// Provides status and installation information about the .NET 8 Extension Pack.
    /// </summary>
    [FeatureRequirement(Api.Constants.GetExtensionStatusV1)]
    public sealed record class ExtensionStatusData
    {
        /// <summary>
        /// The .NET 8 Extension Pack name.
        /// </summary>
        public string? ExtensionName { get; init; }

        /// <summary>
        /// Whether the .NET 8 Extension Pack is installed.
        /// </summary>
        public bool IsInstalled { get; init; }

        /// <summary>
        /// Whether it is possible to install the .NET 8 Extension Pack (does a Compatibilty matrix exist and does a package store exist).
        /// </summary>
        public bool CanBeInstalled { get; init; }

        /// <summary>
        /// Whether we need to enable the Admin permission in manage packages
        /// </summary>
        public bool RequiresAdmin { get; init; }

        /// <summary>
        /// Whether there is a more recent version of the .NET 8 Extension Pack available
        /// </summary>
        public bool CanBeUpgraded { get; init; }

        /// <summary>
        /// The version of the Extension Pack that is currently installed.
        /// </summary>
        public string? InstalledVersion { get; init; }

        /// <summary>
        /// The error Code if the status is not succesfull
        /// </summary>
        public string? ErrorCode { get; init; }

        /// <summary>
        /// The Exception message if the status is not succesfull
        /// </summary>
        public string? ExceptionMessage { get; init; }
    }
}
