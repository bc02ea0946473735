using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Tasks;
using Daldavex.Player.Application.DTOs.Pns;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Commands.Pns;

/// <summary>
/// Starts the command named by the push action, built from its JSON parameters. An unknown action
/// or parameters that cannot be read are logged and ignored.
/// </summary>
internal class ProcessNotificationCommandHandler(IMediator mediator, ILoggerService loggerService)
    : IRequestHandler<ProcessNotificationCommand>
{
    public async ValueTask<Unit> Handle(ProcessNotificationCommand request, CancellationToken cancellationToken)
    {
        var action = request.Notification.Data?.Action;
        // Null params are replaced, so each deserialisation receives a string.
        var json = request.Notification.Data?.Params ?? string.Empty;

        // Actions match case-sensitively, and each case yields null when required fields are
        // missing. For example, {"SettingsVersion":"12"} gives UpdateSettingsCommand(12), while
        // "12a" gives null.
        IRequest? command = action switch
        {
            "UpdateContent" => json.DeserializeJson<UpdateContentRequest>() is { } content
                ? new UpdateContentCommand(content.ContentVersion) : null,
            "UpdateScheduledContent" => json.DeserializeJson<UpdateScheduledContentRequest>() is { ScheduledContentVersion: not null } scheduledContent
                ? new UpdateScheduledContentCommand(scheduledContent.ScheduledContentVersion) : null,
            "UpdateScheduledAudio" => json.DeserializeJson<Dictionary<string, string>>()?.GetValueOrDefault("ScheduledAudioVersion") is { } audioVersion
                ? new UpdateScheduledAudioCommand(audioVersion) : null,
            "UpdateSettings" => int.TryParse(json.DeserializeJson<Dictionary<string, string>>()?.GetValueOrDefault("SettingsVersion"), out var settingsVersion)
                ? new UpdateSettingsCommand(settingsVersion) : null,
            "Task" => json.DeserializeJson<TaskRequest>() is { TaskId: not null, Operation: not null } task
                ? new ProcessTaskCommand(task) : null,
            _ => null
        };

        if (command == null)
        {
            // The raw params are logged, so the warning shows what could not be read.
            loggerService.Warn($"Ignoring push notification. Action: {action}, Params: {json}");
            return Unit.Value;
        }

        // Awaited, so exceptions from the command reach the caller of this handler.
        await mediator.Send(command, cancellationToken);
        return Unit.Value;
    }
}
