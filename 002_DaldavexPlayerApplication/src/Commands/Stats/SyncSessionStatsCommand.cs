/*
 * Uploads locally stored session stats and their detail entries to the stats service in batches of
 * up to 100, deleting each batch after both uploads. When offline it returns at once. Otherwise
 * the loop reads page 1, sends the session records and then the details, removes the batch by id
 * and saves, until the repository is empty. An ApiException from either call is logged and ends
 * the run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Api.Stats;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.SessionStats;
using Daldavex.Player.Domain.AggregateModels.SessionStats.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Commands.Stats;

public class SyncSessionStatsCommand : IRequest
{
}

public class SyncSessionStatsCommandHandler : IRequestHandler<SyncSessionStatsCommand>
{
    private readonly ISessionStatsRepository _sessionStatsRepository;
    private readonly ILoggerService _loggerService;
    private readonly IStatsService _statsService;
    private readonly INetworkService _networkService;


    public SyncSessionStatsCommandHandler(ISessionStatsRepository sessionStatsRepository,
        ILoggerService loggerService, IStatsService statsService, INetworkService networkService)
    {
        _sessionStatsRepository = sessionStatsRepository;
        _loggerService = loggerService;
        _statsService = statsService;
        _networkService = networkService;
    }

    public async ValueTask<Unit> Handle(SyncSessionStatsCommand request, CancellationToken cancellationToken)
    {
        if (!_networkService.IsConnected)
            return Unit.Value;
        var specification = new SessionStatSpecification
        {
            PageNumber = 1,
            PageSize = 100
        };
        try
        {
            while (_sessionStatsRepository.Count() > 0)
            {
                var sessionStats = _sessionStatsRepository.List(specification).ToList();
                // Each session and each of its details carries the stat's Id as a string, the only
                // link between the two upload calls. Durations are divided by 1000, so 45000
                // becomes 45.
                var sessionStatRequests = sessionStats.Select(stat => new SessionStatRequest(stat.Id.ToString(),
                    stat.Date, stat.Duration / 1000, stat.DaldavexInteractions));
                var detailRequests = sessionStats.SelectMany(stat => stat.Details.Select(
                    detail => new SessionStatDetailRequest(stat.Id.ToString(), detail.Type, detail.Parameter,
                        detail.Date)));
                // Sessions are sent before their details. Removal waits for both calls, so an
                // ApiException from the details call leaves the batch stored, and its sessions are
                // sent again on the next run.
                await _statsService.SendSessionStatsAsync(sessionStatRequests);
                await _statsService.SendSessionStatDetailsAsync(detailRequests);
                sessionStats.ForEach(stat => { _sessionStatsRepository.Remove(stat.Id); });
                _sessionStatsRepository.UnitOfWork.SaveChanges();
            }
        }
        catch (ApiException apiException)
        {
            _loggerService.Error("Sending Session Stats", apiException);
        }

        return Unit.Value;
    }
}
