using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    /// <summary>
    /// Setting repository
    /// </summary>
    public class SettingsRepository : BaseWindowsRegistryRepository<SettingsCollection>, ISettingsRepository
    {

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="mediator"></param>
        /// <param name="systemService"></param>
        public SettingsRepository(IMediator mediator, ISystemService systemService)
            : base(mediator, systemService.HasElevatedPrivileges, @"SOFTWARE\Renlador\Daldavex\Settings", true)
        {
        }
    }
}
