/*
 * Answers a mediator query with the LockSettings flag of the current settings, read when the query
 * is handled and returned as a completed ValueTask without any asynchronous work.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetLockSettingsQuery : IRequest<bool>;

public class GetLockSettingsQueryHandler(ISettingsProviderService settingsProviderService)
    : IRequestHandler<GetLockSettingsQuery, bool>
{
    public ValueTask<bool> Handle(GetLockSettingsQuery request, CancellationToken cancellationToken)
    {
        return new ValueTask<bool>(settingsProviderService.Settings.LockSettings);
    }
}
