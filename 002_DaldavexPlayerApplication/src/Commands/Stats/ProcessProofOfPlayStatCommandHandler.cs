/*
 * Turns a loosely typed proof-of-play message into a stored proof-of-play record. Handle converts
 * the message to a DTO and drops it when the conversion yields nothing or no playlist id.
 * Otherwise the save step checks the content events logging setting, maps the DTO onto the domain
 * entity and commits it through the repository's unit of work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Stats;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;
using Mediator;
using Newtonsoft.Json.Linq;
using ProofOfPlayStat = Daldavex.Player.Application.DTOs.Stats.ProofOfPlayStat;

namespace Daldavex.Player.Application.Commands.Stats;

internal class ProcessProofOfPlayStatCommandHandler : IRequestHandler<ProcessProofOfPlayStatCommand>
{
    private readonly IProofOfPlayStatsRepository _proofOfPlayStatsRepository;
    private readonly ILoggerService _loggerService;
    private readonly ISettingsProviderService _settingsProvider;

    public ProcessProofOfPlayStatCommandHandler(IProofOfPlayStatsRepository proofOfPlayStatsRepository,
        ILoggerService loggerService, ISettingsProviderService settingsProviderService)
    {
        _proofOfPlayStatsRepository = proofOfPlayStatsRepository;
        _loggerService = loggerService;
        _settingsProvider = settingsProviderService;
    }

    public async ValueTask<Unit> Handle(ProcessProofOfPlayStatCommand request, CancellationToken cancellationToken)
    {
        ProofOfPlayStat proofOfPlayStat = GetProofOfPlayStat(request);
        // A null stat, from a failed conversion or a non-object message, ends the request without
        // saving, as does a stat with no playlist id.
        if (proofOfPlayStat?.PlaylistId == null)
            return Unit.Value;
        await SaveProofOfPlayStatAsync(proofOfPlayStat, cancellationToken);
        return Unit.Value;
    }

    private ProofOfPlayStat GetProofOfPlayStat(ProcessProofOfPlayStatCommand request)
    {
        try
        {
            // The as cast yields null for anything that is not a JObject, such as a raw string, so
            // those messages are dropped without an error. Only failures inside ToObject reach the
            // catch.
            return (request.Message as JObject)?.ToObject<ProofOfPlayStat>();
        }
        catch (Exception ex)
        {
            _loggerService.Error(nameof(ProcessProofOfPlayStatCommandHandler), ex);
            return null;
        }
    }

    private async Task SaveProofOfPlayStatAsync(ProofOfPlayStat stats, CancellationToken cancellationToken)
    {
        // The setting is read on each call, so turning content events logging off stops new
        // records at once, while messages are still parsed.
        if (!_settingsProvider.Settings.ContentEventsLogging)
            return;

        var proofOfPlayStat =
            new Domain.AggregateModels.ProofOfPlayStats.ProofOfPlayStat(stats.PlaylistId, stats.ItemId, stats.Duration,
                stats.CampaignId);
        _proofOfPlayStatsRepository.Create(proofOfPlayStat);
        await _proofOfPlayStatsRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
    }
}
