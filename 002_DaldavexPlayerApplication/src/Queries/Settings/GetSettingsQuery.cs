/*
 * Answers a mediator query with the Settings instance the provider currently exposes, returned as
 * a completed ValueTask. The handler builds nothing itself and passes on the provider's object as
 * it is.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetSettingsQuery : IRequest<DTOs.Settings.Settings>;

public class GetSettingsQueryHandler(ISettingsProviderService settingsProviderService)
    : IRequestHandler<
        GetSettingsQuery,
        DTOs.Settings.Settings
        >
{
    public ValueTask<DTOs.Settings.Settings> Handle(GetSettingsQuery request, CancellationToken cancellationToken)
    {
        return new ValueTask<DTOs.Settings.Settings>(settingsProviderService!.Settings);
    }
}
