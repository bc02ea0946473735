/*
 * Stores an incoming session stat and its detail entries as a domain record when user events
 * logging is on. Handle builds the entity from the parsed DTO, attaches one detail per DTO detail,
 * creates it in the repository and commits through its unit of work. Any exception is logged
 * instead of rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.SessionStats;
using Mediator;
using SessionStat = Daldavex.Player.Domain.AggregateModels.SessionStats.SessionStat;

namespace Daldavex.Player.Application.Commands.Stats;

internal class ProcessSessionStatCommandHandler : IRequestHandler<ProcessSessionStatCommand>
{
    private readonly ISessionStatsRepository _sessionStatsRepository;
    private readonly ILoggerService _loggerService;
    private readonly ISettingsProviderService _settingsProvider;

    public ProcessSessionStatCommandHandler(ISessionStatsRepository sessionStatsRepository,
        ILoggerService loggerService, ISettingsProviderService settingsProviderService)
    {
        _sessionStatsRepository = sessionStatsRepository;
        _loggerService = loggerService;
        _settingsProvider = settingsProviderService;
    }

    public async ValueTask<Unit> Handle(ProcessSessionStatCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Stat is null when the message was null. A stat without a date is skipped the same
            // way as when user events logging is off.
            if (request.Stat?.Date == null || !_settingsProvider.Settings.UserEventsLogging)
                return Unit.Value;

            var sessionStat = new SessionStat(request.Stat.Date, request.Stat.Duration, request.Stat.DaldavexInteractions);
            // A null Details list makes Select throw; the catch below logs it and nothing is
            // saved.
            sessionStat.SetDetails(request.Stat.Details.Select(
                detail => new SessionStatDetail(detail.Type, detail.Parameter, detail.Date)));
            _sessionStatsRepository.Create(sessionStat);
            await _sessionStatsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing Session Stat", ex);
        }

        return Unit.Value;
    }
}
