using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Status;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    /// <summary>
    /// Status repository
    /// </summary>
    public class StatusRepository : BaseWindowsRegistryRepository<Status>, IStatusRepository
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="mediator"></param>
        /// <param name="systemService"></param>
        public StatusRepository(IMediator mediator, ISystemService systemService)
            : base(mediator, systemService.HasElevatedPrivileges, @"SOFTWARE\Renlador\Daldavex\Status", true)
        {
        }
    }
}
