/*
 * Quartz job for scheduled playlists that reads a string playlist id and the start flag from the
 * merged job and trigger data, then sends either a start command for that playlist or a finish
 * command.
 */
using Daldavex.Player.Application.Commands.ScheduledPlaylists;
using Mediator;
using Quartz;

namespace Daldavex.Player.Infrastructure.Services.Jobs;

[DisallowConcurrentExecution]
internal class PlaylistScheduleJob : IJob
{
    private readonly IMediator _mediator;

    public PlaylistScheduleJob(IMediator mediator)
    {
        _mediator = mediator;
    }

    public async Task Execute(IJobExecutionContext context)
    {
        var playlistId = context.MergedJobDataMap.GetString("PlaylistId");
        // Without the flag, the job finishes rather than starts.
        context.MergedJobDataMap.TryGetBoolean("IsStartEvent", out var startEvent);

        if (startEvent)
            await _mediator.Send(new StartScheduledPlaylistCommand(playlistId));
        else
            await _mediator.Send(new FinishScheduledPlaylistCommand());
    }
}
