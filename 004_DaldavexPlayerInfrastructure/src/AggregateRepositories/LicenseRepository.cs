using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    /// <summary>
    /// Licence repository
    /// </summary>
    public class LicenseRepository : BaseWindowsRegistryRepository<PlayerLicense>, ILicenseRepository
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="mediator"></param>
        /// <param name="systemService"></param>
        public LicenseRepository(IMediator mediator, ISystemService systemService)
            : base(mediator, systemService.HasElevatedPrivileges, @"SOFTWARE\Renlador\Daldavex\License", true)
        {
        }
    }
}
