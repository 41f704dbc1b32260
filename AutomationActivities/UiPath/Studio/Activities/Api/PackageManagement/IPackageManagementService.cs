using System.Collections.Generic;
using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageManagement
{
    /// <summary>
    /// Packages are installed one after another, not in parallel.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.PackageManagementServiceV1)]
    public interface IPackageManagementService
    {
        /// <summary>
        /// Installs a single package sequentially.
        /// </summary>
        /// <param name="package">
        /// The specification of the package to install
        /// </param>
        /// <returns>
        /// The <see cref="Task"/> which completes when the install completes
        /// </returns>
        Task InstallPackageAsync(PackageInstallRequest package);

        /// <summary>
        /// Installs a collection of packages sequentially.
        /// </summary>
        /// <param name="packages">
        /// The specification of the packages to install
        /// </param>
        /// <returns>
        /// The <see cref="Task"/> which completes when the installs complete
        /// </returns>
        Task InstallPackagesAsync(IReadOnlyCollection<PackageInstallRequest> packages);
    }
}
