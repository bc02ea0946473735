/*
 * Uploads locally stored proof-of-play stats to the stats service in batches and deletes each
 * batch once it has been sent. The handler does nothing while offline. Otherwise it repeatedly
 * reads up to 100 stats, maps them to request DTOs, sends them, removes them by id and saves,
 * until the repository reports none left. An ApiException is logged and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Stats;
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Api;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats.Specifications;
using Mediator;

namespace Daldavex.Player.Application.Commands.Stats;

public class SyncProofOfPlayStatsCommand : IRequest
{
}

public class SyncProofOfPlayStatsCommandHandler : IRequestHandler<SyncProofOfPlayStatsCommand>
{
    private readonly IProofOfPlayStatsRepository _proofOfPlayStatsRepository;
    private readonly ILoggerService _loggerService;
    private readonly IStatsService _statsService;

    private readonly INetworkService _networkService;

    public SyncProofOfPlayStatsCommandHandler(IProofOfPlayStatsRepository proofOfPlayStatsRepository,
        ILoggerService loggerService,
        IStatsService statsService,
        INetworkService networkService)
    {
        _proofOfPlayStatsRepository = proofOfPlayStatsRepository;
        _loggerService = loggerService;
        _statsService = statsService;
        _networkService = networkService;
    }

    public async ValueTask<Unit> Handle(SyncProofOfPlayStatsCommand request, CancellationToken cancellationToken)
    {
        if (!_networkService.IsConnected)
            return Unit.Value;
        // The page stays at 1 on every pass. Sent stats are removed before the next read, so page
        // 1 always holds the next unsent batch, and moving to a later page would skip records.
        var proofOfPlayStatSpecification = new ProofOfPlayStatSpecification
        {
            PageNumber = 1,
            PageSize = 100
        };
        try
        {
            // Count is re-read after each commit, so stats stored while the sync runs are also
            // sent in this run.
            while (_proofOfPlayStatsRepository.Count() > 0)
            {
                var proofOfPlayStats =
                    _proofOfPlayStatsRepository.List(proofOfPlayStatSpecification).ToList();
                // Each stat's Duration is divided by 1000 on the way out, e.g. a stored 30000 is
                // sent as 30.
                var proofOfPlayStatRequests = proofOfPlayStats.Select(proofOfPlayStat => new ProofOfPlayStatRequest
                {
                    PlaylistId = proofOfPlayStat.PlaylistId,
                    CampaignId = proofOfPlayStat.CampaignId,
                    Date = proofOfPlayStat.Date,
                    Duration = proofOfPlayStat.Duration / 1000,
                    ItemId = proofOfPlayStat.ItemId
                });
                await _statsService.SendProofOfPlayStatsAsync(proofOfPlayStatRequests);
                // Removal happens only after the send returns, so an ApiException leaves the whole
                // batch in storage for the next run.
                proofOfPlayStats.ForEach(proofOfPlayStat => { _proofOfPlayStatsRepository.Remove(proofOfPlayStat.Id); });
                _proofOfPlayStatsRepository.UnitOfWork.SaveChanges();
            }
        }
        catch (ApiException apiException)
        {
            _loggerService.Error("Sending Proof Of PlayStats", apiException);
        }

        return Unit.Value;
    }
}
