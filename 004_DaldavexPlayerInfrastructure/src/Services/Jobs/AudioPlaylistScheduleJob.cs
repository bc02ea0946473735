/*
 * Quartz job that turns a scheduled audio playlist trigger into a mediator command: a start event
 * starts the playlist named by its integer id, and anything else finishes the current scheduled
 * playlist.
 */
using Daldavex.Player.Application.Commands.ScheduledAudioPlaylists;
using Mediator;
using Quartz;

namespace Daldavex.Player.Infrastructure.Services.Jobs;

[DisallowConcurrentExecution]
internal class AudioPlaylistScheduleJob : IJob
{
    private IMediator _mediator;

    public AudioPlaylistScheduleJob(IMediator mediator)
    {
        _mediator = mediator;
    }

    public async Task Execute(IJobExecutionContext context)
    {
        var playlistId = context.MergedJobDataMap.GetIntValue("PlaylistId");
        // A missing "IsStartEvent" entry leaves startEvent false, so such a trigger runs the
        // finish command.
        context.MergedJobDataMap.TryGetBoolean("IsStartEvent", out var startEvent);

        if (startEvent)
            await _mediator.Send(new StartScheduledAudioPlaylistCommand(playlistId));
        else
            await _mediator.Send(new FinishScheduledAudioPlaylistCommand());
    }
}
